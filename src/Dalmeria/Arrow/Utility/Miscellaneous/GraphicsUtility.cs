/*
 * Walks a GameObject's transform hierarchy to collect materials from renderers and UI Image
 * components, reassign their shaders by name, or set a layer on every descendant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

using Dalmeria.Arrow.Utility.Debug;
namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	public static class GraphicsUtility
	{
		public static void ResetAllMaterialsShader(GameObject gobj)
		{
			var materials = SearchAllMaterials(gobj);
			if (materials != null) {
				for (int i = 0; i < materials.Length; i++) {
					if (materials[i].shader != null &&
						!String.IsNullOrEmpty(materials[i].shader.name)) {
						// Shader.Find looks the shader up again by its own name, which rebinds the
						// material to the shader of that name known at runtime.
						materials[i].shader = Shader.Find(materials[i].shader.name);
					}
				}
			}
		}

		public static Material[] SearchAllMaterials(GameObject gobj)
		{
			List<Material> mat_list = new List<Material>();

			searchMaterialRecursive(gobj.transform, mat_list);

			// Returns null rather than an empty array when nothing is found, which is why
			// ResetAllMaterialsShader checks for null.
			return (0 < mat_list.Count) ? mat_list.ToArray() : null;
		}

		public static void SetLayer(Transform target, int layer_no)
		{
			target.gameObject.layer = layer_no;
			// The recursion sets the layer on the whole subtree, including inactive children.
			foreach (Transform child in target) {
				GraphicsUtility.SetLayer(child, layer_no);
			}
		}

		private static void searchMaterialRecursive(Transform root, List<Material> mat_list)
		{
			if (root.renderer != null &&
	 			root.renderer.materials != null) {
				for (int i = 0; i < root.renderer.materials.Length; i++) {
					mat_list.Add(root.renderer.materials[i]);
				}
			}

			// An Image's material is added as well, so a GameObject that has both a renderer and
			// an Image contributes materials from both.
			var image = root.gameObject.GetComponent<Image>();
			if (image != null && image.material != null) {
				mat_list.Add(image.material);
			}

			foreach (Transform child in root) {
				searchMaterialRecursive(child, mat_list);
			}
		}
	}
}
