/*
 * Packs many small Texture2D images into large square atlas textures and returns the scale and
 * offset that map a mesh's UVs onto each packed image. Each image is rounded up to the smallest
 * power-of-two block from 32 to 4096 pixels. Atlases are grouped by that block size and kept in a
 * non-full and a full sorted list, keyed by a storage number counted separately for each size. A
 * registration reserves a free block in an atlas of matching format and packs block size, storage
 * number and block position into one 32-bit id. It then copies the pixels at once, or queues the
 * copy for Update to run under a per-frame millisecond budget; deferred Apply calls run there too
 * once the queue drains. The static API works through the instance stored in Awake, so Awake must
 * have run before it is used.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;

namespace Dalmeria.Arrow.Utility.Miscellaneous
{
	/// <summary>
	/// テクスチャストレージ管理クラス
	/// </summary>
	public class TextureStorageManager : MonoBehaviour	
	{
		/// <summary>
		/// ストレージサイズ列挙型
		/// </summary>
		public enum TexSize
		{
			/// <summary>
			/// Value n stands for a square of 32 &lt;&lt; n pixels (see TexSizeToInt), so 0 is 32
			/// and 7 is 4096; the ordering is relied on by comparisons such as block_size &gt;
			/// storage_size.
			/// </summary>
			TEX_SIZE_32 = 0,
			TEX_SIZE_64 = 1,
			TEX_SIZE_128 = 2,
			TEX_SIZE_256 = 3,
			TEX_SIZE_512 = 4,
			TEX_SIZE_1024 = 5,
			TEX_SIZE_2048 = 6,
			TEX_SIZE_4096 = 7,

			/// <summary>
			/// Count of real sizes (8), used as the length of the per-size arrays and returned by
			/// getBlockSize when no size is large enough.
			/// </summary>
			TEX_SIZE_NUM
		}

		/// <summary>
		/// テクスチャ登録情報クラス
		/// </summary>
		public class TextureRegistInfo
		{
			/// <summary>登録ID</summary>
			public int			reg_id;
			/// <summary>ストレージ幅スケール値</summary>
			public float		u_scale;
			/// <summary>ストレージ高さスケール値</summary>
			public float		v_scale;
			/// <summary>ストレージ幅オフセット値</summary>
			public float		u_offset;
			/// <summary>ストレージ高さオフセット値</summary>
			public float		v_offset;
			/// <summary>テクスチャのサイズ</summary>
			public TexSize		block_size;
			/// <summary>ストレージ番号</summary>
			public int			storage_no;
			/// <summary>テクスチャ</summary>
			public Texture2D	texture;

			/// <summary>コンストラクタ</summary>
			public TextureRegistInfo()
			{
			}
		}

		/// <summary>登録ID無効値</summary>
		public const int TEX_REG_INVALID_ID			= -1;
		/// <summary>ストレージ無効値</summary>
		public const int TEX_STORAGE_INVALID_NO		= -1;
		/// <summary>ストレージ最大数</summary>
		public const int USER_SETTING_TEX_STORAGE_NUM = 128;

		/// <summary>
		/// These widths add up to 15 + 7 + 7 + 3 = 32 bits, which matches the sections Awake builds
		/// from the maxima below, so a whole registration id fits in one int.
		/// </summary>
		private const int TEX_REG_ID_STORAGE_NO_BIT	= 15;
		private const int TEX_REG_ID_U_BLOCK_BIT	= 7;
		private const int TEX_REG_ID_V_BLOCK_BIT	= 7;
		private const int TEX_REG_ID_BLOCK_SIZE_BIT	= 3;

		/// <summary>
		/// CreateSection gives each field the fewest bits that can hold its maximum: 32766 needs 15
		/// bits, 127 needs 7 and 7 needs 3. createID also requires storage number, u and v to be
		/// strictly below these maxima.
		/// </summary>
		private const int TEX_REG_ID_STORAGE_NO_MAX	= 32766;
		private const int TEX_REG_ID_U_BLOCK_MAX	= 127;
		private const int TEX_REG_ID_V_BLOCK_MAX	= 127;
		private const int TEX_REG_ID_BLOCK_SIZE		= 7;

		/// <summary>
		/// テクスチャストレージクラス
		/// </summary>
		private class TextureStorage
		{
			/// <summary>ストレージテクスチャ</summary>
			private Texture2D m_storage_texture;
			/// <summary>ブロックサイズ</summary>
			private TexSize m_block_size;
			/// <summary>１列のブロック数</summary>
			private int m_line_block_num;
			/// <summary>ブロック数</summary>
			private int m_block_num;
			/// <summary>登録数</summary>
			private int m_used_num;
			/// <summary>ブロック使用状態フラグ配列</summary>
			private uint[,] m_used_block_flag;
			/// <summary>登録したテクスチャのサイズ情報配列</summary>
			private Vector2[,] m_reg_tex_size;
			/// <summary>ストレージテクスチャのサイズ</summary>
			private TexSize m_storage_size = TexSize.TEX_SIZE_4096;

			/// <summary>テクスチャ生成</summary>
			public Texture2D CreateTexture( TexSize block_size, TexSize storage_size, TextureFormat format, bool mipmap )
			{
				// Rejects a block larger than its atlas, for example a 2048 block in a 1024 atlas,
				// as well as out-of-range enums; callers treat the null result as failure and
				// register nothing.
				if ( block_size > storage_size || block_size >= TexSize.TEX_SIZE_NUM || storage_size >= TexSize.TEX_SIZE_NUM ) {
					return null;
				}

				// The atlas is square, and its side in pixels comes from the enum through
				// TexSizeToInt.
				int tex_size = TextureStorageManager.TexSizeToInt( storage_size );
				m_storage_texture = new Texture2D( tex_size, tex_size, format, mipmap );

				// Example: a 1024 atlas with 128 blocks has 8 blocks per row, giving a flag array
				// of [(8 + 31) / 32 = 1, 8] and 64 blocks in all.
				m_line_block_num = tex_size / TextureStorageManager.TexSizeToInt( block_size );
				// The first index is u / 32 and the second is v, so each uint holds the used bits
				// for up to 32 u columns of one v row; bit u % 32 belongs to column u.
				m_used_block_flag = new uint[(m_line_block_num + 31) / 32, m_line_block_num];
				for ( int y = 0; y < m_used_block_flag.GetUpperBound( 0 ); y++ ) {
					for ( int x = 0; x < m_used_block_flag.GetUpperBound( 1 ); x++ ) {
						m_used_block_flag[y, x] = 0;
					}
				}
				m_used_num = 0;

				// Indexed [u, v]; it keeps each image's real pixel size, because an image may be
				// smaller than its block, for example 100x60 in a 128 block.
				m_reg_tex_size = new Vector2[m_line_block_num, m_line_block_num];

				m_block_num = m_line_block_num * m_line_block_num;
				m_block_size = block_size;
				m_storage_size = storage_size;

				return m_storage_texture;
			}

			/// <summary>ストレージに登録処理</summary>
			public bool Regist( Texture2D texture, out int reg_block_u, out int reg_block_v, bool apply, bool no_trans )
			{
				// A full atlas fails before any search, with both out values set to 0.
				if ( RestNum <= 0 ) {
					reg_block_u = 0;
					reg_block_v = 0;
					return false;
				}

				// Takes the first free block in scan order, then flags it and counts it before any
				// pixels are copied. A deferred copy therefore still holds its slot, and later
				// registrations skip it.
				getBlockEmptyNo( out reg_block_u, out reg_block_v );

				setBlockFlagOn( reg_block_u, reg_block_v );
				m_used_num++;

				// Recorded here so GetTextureRegistInfo can rebuild the UV scale from the id
				// alone.
				m_reg_tex_size[reg_block_u, reg_block_v] = new Vector2( texture.width, texture.height );

				// no_trans is true on the RegistRequest path; there Update calls TransTexture for
				// this block later.
				if ( !no_trans ) {
					TransTexture( texture, reg_block_u, reg_block_v, apply );
				}

				return true;
			}

			/// <summary>テクスチャ転送</summary>
			public bool TransTexture( Texture2D texture, int block_u, int block_v, bool apply )
			{
				// Checks only the upper bound of the block indices and that an image was given; it
				// fails without touching the atlas.
				if ( texture == null || block_u >= m_line_block_num || block_v >= m_line_block_num ) {
					return false;
				}

				// Pixel origin of block (u, v) is (u * size, v * size); for example, block (3, 2)
				// of size 128 starts at (384, 256).
				int block_size = TextureStorageManager.TexSizeToInt( m_block_size );

				// Copies mip level 0 into the top-left part of the block. When the image is
				// smaller than the block, the rest of the block keeps whatever pixels it held
				// before.
				m_storage_texture.SetPixels( block_u * block_size, block_v * block_size, texture.width, texture.height, texture.GetPixels( 0 ), 0 );
				// Mip levels are copied only when both textures have them. Level i uses the
				// level-0 origin shifted right by i, since multiplication binds tighter than the
				// shift; for example, level 2 of (384, 256) lands at (96, 64). Width and height
				// are kept at least 1.
				if ( m_storage_texture.mipmapCount > 1 && texture.mipmapCount > 1 ) {
					for ( int i = 1; i < texture.mipmapCount; i++ ) {
						m_storage_texture.SetPixels( block_u * block_size >> i, block_v * block_size >> i, Mathf.Max( 1, texture.width >> i ), Mathf.Max( 1, texture.height >> i ), texture.GetPixels( i ), i );
					}
				}

				// Uploads right away when apply is set; otherwise the manager puts this atlas on
				// its apply list.
				if ( apply ) {
					Apply();
				}

				return true;
			}

			/// <summary>解除処理</summary>
			public void Release( int reg_block_u, int reg_block_v )
			{
				// Releasing a block that is not flagged does nothing, so a repeated release cannot
				// push the count down twice. The UsedNum test keeps the counter from going below
				// zero.
				if ( !IsBlockFlagOn( reg_block_u, reg_block_v ) ) {
					return;
				}

				if ( UsedNum <= 0 ) {
					return;
				}

				setBlockFlagOff( reg_block_u, reg_block_v );
				m_used_num--;
			}

			/// <summary>全解除処理</summary>
			public void ReleaseAll()
			{
				// Clears every flag and the count; the atlas pixels stay as they were and are
				// simply overwritten by later registrations.
				m_used_num = 0;
				for ( int y = 0; y <= m_used_block_flag.GetUpperBound( 0 ); y++ ) {
					for ( int x = 0; x <= m_used_block_flag.GetUpperBound( 1 ); x++ ) {
						m_used_block_flag[y, x] = 0;
					}
				}
			}

			/// <summary>強制解除処理</summary>
			public void ReleaseForce()
			{
				// Zeroes only the count and leaves the block flags set. DestroyTextureStorage
				// calls it just before destroying the texture, so the UsedNum checks in Update and
				// Apply skip this atlas.
				m_used_num = 0;
			}

			/// <summary>テクスチャ変更反映</summary>
			public void Apply()
			{
				// Uses Unity's object truth test, which is false for a destroyed texture.
				// Apply(false) uploads without rebuilding mips, so mip levels copied by
				// TransTexture are kept as written.
				if ( m_storage_texture ) {
					m_storage_texture.Apply( false );
				}
			}

			/// <summary>ストレージテクスチャ取得</summary>
			public Texture2D GetTexture()
			{
				return m_storage_texture;
			}

			/// <summary>登録テクスチャサイズ取得</summary>
			public Vector2 GetRegTextureSize( int block_u, int block_v )
			{
				// A free block reports size (0, 0), which makes any scale derived from it zero.
				if ( !IsBlockFlagOn( block_u, block_v ) ) {
					return new Vector2( 0.0f, 0.0f );
				}

				return new Vector2( m_reg_tex_size[block_u, block_v].x, m_reg_tex_size[block_u, block_v].y );
			}

			/// <summary>ブロック使用フラグON判定</summary>
			public bool IsBlockFlagOn( int block_u, int block_v )
			{
				// Tests bit u % 32 of word [u / 32, v]; this is the same layout that
				// setBlockFlagOn writes.
				return ( ( m_used_block_flag[block_u / 32, block_v] & ( 1 << ( block_u % 32 ) ) ) > 0 ) ? true : false;
			}

			/// <summary>テクスチャブロックサイズ取得</summary>
			public TexSize TexBlockSize {
				get { return m_block_size; }
			}

			/// <summary>ストレージテクスチャサイズ取得</summary>
			public TexSize TexStorageSize {
				get { return m_storage_size; }
			}
			
			/// <summary>フォーマット取得</summary>
			public TextureFormat TexFormat {
				get { return m_storage_texture.format; }
			}

			/// <summary>登録済テクスチャ数取得</summary>
			public int UsedNum {
				get { return m_used_num; }
			}

			/// <summary>残テクスチャ数取得</summary>
			public int RestNum {
				// Counter-based: free blocks are the total minus the registrations counted by
				// Regist and Release.
				get { return m_block_num - m_used_num; }
			}

			/// <summary>全テクスチャ数取得</summary>
			public int BlockNum {
				get { return m_block_num; }
			}

			/// <summary>空ブロック番号取得</summary>
			private void getBlockEmptyNo( out int block_u, out int block_v )
			{
				// Scans u in the outer loop and v in the inner loop, so an empty atlas fills
				// (0,0), (0,1), (0,2) and so on: one u column top to bottom before moving to the
				// next. If no bit is clear, both results are TEX_STORAGE_INVALID_NO.
				for ( int u = 0; u < m_line_block_num; u++ ) {
					int u1 = u / 32;
					uint u2 = 1u << ( u % 32 );
					for ( int v = 0; v < m_line_block_num; v++ ) {
						if ( ( m_used_block_flag[u1, v] & u2 ) == 0 ) {
							block_u = u;
							block_v = v;
							return;
						}
					}
				}

				block_u = TEX_STORAGE_INVALID_NO;
				block_v = TEX_STORAGE_INVALID_NO;
			}

			/// <summary>ブロック使用フラグON</summary>
			private void setBlockFlagOn( int block_u, int block_v )
			{
				// The & 0x1f keeps the shift count within 0..31, and 1u makes the mask unsigned,
				// like the uint flag words.
				m_used_block_flag[block_u / 32, block_v] |= ( 1u << ( ( block_u % 32 ) & 0x1f ) );
			}

			/// <summary>ブロック使用フラグOFF</summary>
			private void setBlockFlagOff( int block_u, int block_v )
			{
				m_used_block_flag[block_u / 32, block_v] &= ~( 1u << ( ( block_u % 32 ) & 0x1f ) );
			}
		}

		/// <summary>登録要求クラス</summary>
		private class RegistRequestInfo
		{
			/// <summary>登録したいテクスチャ</summary>
			public Texture2D	texture;
			/// <summary>テクスチャ幅ブロック番号</summary>
			public int			block_u;
			/// <summary>テクスチャ高さブロック番号</summary>
			public int			block_v;
			/// <summary>apply引数</summary>
			public bool			apply;
			/// <summary>ストレージ</summary>
			public TextureStorage tex_storage;
		}

		/// <summary>テクスチャストレージの配列</summary>
		private object[]					m_storage_texture_list;
		/// <summary>満杯のテクスチャストレージの配列</summary>
		private object[]					m_storage_texture_full_list;
		/// <summary>ストレージ使用状況フラグ</summary>
		private uint[,]						m_storage_no_flag;
		/// <summary>更新リスト</summary>
		private LinkedList<TextureStorage>	m_storage_texture_apply_list;
		/// <summary>登録要求リスト</summary>
		private LinkedList<RegistRequestInfo>	m_storage_texture_regist_list;
		/// <summary>ミップマップ使用設定</summary>
		private bool						m_mipmap_def;
		/// <summary>登録後にApply()要求</summary>
		private bool						m_apply_request;
		/// <summary>更新リストの整理要求（内部使用）</summary>
		private bool						m_apply_clean;
		/// <summary>デフォルトのストレージサイズ</summary>
		private TexSize						m_tex_size_storage_def = TexSize.TEX_SIZE_1024;
		/// <summary>デフォルトのフォーマット設定</summary>
		private TextureFormat				m_tex_format_def = TextureFormat.ARGB32;
		/// <summary>1F当たりの最大処理時間（調整用）</summary>
		private int							m_async_func_timeout = 4;

		/// <summary>登録idのstorage_noパラメータ</summary>
		private BitVector32.Section m_reg_id_section_storage_no;
		/// <summary>登録idのu_blockパラメータ</summary>
		private BitVector32.Section m_reg_id_section_u_block;
		/// <summary>登録idのv_blockパラメータ</summary>
		private BitVector32.Section m_reg_id_section_v_block;
		/// <summary>登録idのblock_sizeパラメータ</summary>
		private BitVector32.Section m_reg_id_section_block_size;

		/// <summary>テクスチャストレージマネージャシングルトン</summary>
		private static TextureStorageManager s_instance = null;

		/// <summary>
		/// 初期化
		/// </summary>
		private void Awake()
		{
			// Each section is chained after the previous one, so the id holds storage number in
			// bits 0-14, u in bits 15-21, v in bits 22-28 and block size in bits 29-31. A block
			// size of 4 or more sets bit 31 and makes the id negative. It cannot equal -1, because
			// storage numbers stop at 32765.
			m_reg_id_section_storage_no = BitVector32.CreateSection( TEX_REG_ID_STORAGE_NO_MAX );
			m_reg_id_section_u_block = BitVector32.CreateSection( TEX_REG_ID_U_BLOCK_MAX, m_reg_id_section_storage_no );
			m_reg_id_section_v_block = BitVector32.CreateSection( TEX_REG_ID_V_BLOCK_MAX, m_reg_id_section_u_block );
			m_reg_id_section_block_size = BitVector32.CreateSection( TEX_REG_ID_BLOCK_SIZE, m_reg_id_section_v_block );

			// One SortedList per block size, indexed by (int)TexSize and keyed by storage number.
			// The arrays are object[], so every use casts back to SortedList<int, TextureStorage>.
			m_storage_texture_list = new object[(int)TexSize.TEX_SIZE_NUM];
			m_storage_texture_full_list = new object[(int)TexSize.TEX_SIZE_NUM];
			for ( int i = 0; i < m_storage_texture_list.Length; i++ ) {
				m_storage_texture_list[i] = new SortedList<int, TextureStorage>();
				m_storage_texture_full_list[i] = new SortedList<int, TextureStorage>();
			}

			// One bit per storage number per block size: [8, 128 / 32 = 4]. Storage numbers are
			// therefore counted separately for each size, and the same number can exist under two
			// sizes.
			m_storage_no_flag = new uint[(int)TexSize.TEX_SIZE_NUM, USER_SETTING_TEX_STORAGE_NUM / 32];
			for ( int j = 0; j <= m_storage_no_flag.GetUpperBound( 0 ); j++ ) {
				for ( int k = 0; k <= m_storage_no_flag.GetUpperBound( 1 ); k++ ) {
					m_storage_no_flag[j, k] = 0;
				}
			}

			m_storage_texture_apply_list = new LinkedList<TextureStorage>();

			m_storage_texture_regist_list = new LinkedList<RegistRequestInfo>();

			// The static API reaches this component only through s_instance; a later Awake on
			// another instance replaces it.
			s_instance = this;
		}

		/// <summary>
		/// 初期化
		/// </summary>
		private void Start()
		{
		}

		/// <summary>
		/// 更新
		/// </summary>
		private void Update()
		{
			// Work runs only when copies are queued or an apply was requested; a Stopwatch bounds
			// the work to m_async_func_timeout milliseconds, which defaults to 4.
			if ( m_storage_texture_regist_list.Count > 0 || m_apply_request ) {
				bool timeout = false;
				Stopwatch sw = new Stopwatch();
				sw.Start();

				while ( m_storage_texture_regist_list.Count > 0 ) {
					RegistRequestInfo info = m_storage_texture_regist_list.First.Value;
					// A request is dropped without copying if its atlas has no registrations left
					// or its block was released. It is removed from the queue either way.
					if ( info.tex_storage.UsedNum > 0 ) {	// 開放されていたら処理しない
						if ( info.tex_storage.IsBlockFlagOn( info.block_u, info.block_v ) ) {
							info.tex_storage.TransTexture( info.texture, info.block_u, info.block_v, info.apply );
						}
					}
					m_storage_texture_regist_list.RemoveFirst();

					// The time check comes after each item, so at least one queued copy is handled
					// per frame however small the budget.
					if ( sw.ElapsedMilliseconds >= m_async_func_timeout ) {
						timeout = true;
						break;
					}
				}

				// The apply list is worked only after the copy queue has drained in this frame
				// without running out of time. Queued copies therefore reach an atlas before its
				// deferred Apply uploads it.
				if ( timeout == false && m_apply_request ) {
					while ( m_storage_texture_apply_list.Count > 0 ) {
						TextureStorage storage = m_storage_texture_apply_list.First.Value;
						if ( storage.UsedNum > 0 ) {	// 開放されていたら処理しない
							storage.Apply();
						}
						m_storage_texture_apply_list.RemoveFirst();

						if ( sw.ElapsedMilliseconds >= m_async_func_timeout ) {
							break;
						}
					}

					// The request flag clears only once the list is empty; otherwise the rest of
					// the list continues on later frames.
					if ( m_storage_texture_apply_list.Count <= 0 ) {
						m_apply_request = false;
						m_apply_clean = false;
					}
				}
				sw.Stop();
			}

			// Set after atlases are cleaned or destroyed; it drops apply entries whose atlas has
			// UsedNum 0, so no destroyed texture is applied.
			if ( m_apply_clean ) {
				for ( LinkedListNode<TextureStorage> current = m_storage_texture_apply_list.First; current != null; ) {
					TextureStorage storage = current.Value;
					// The next node is saved before Remove, because a removed node is detached
					// from the list.
					LinkedListNode<TextureStorage> next = current.Next;
					if ( storage.UsedNum <= 0 ) {	// 開放されていたら処理しない
						m_storage_texture_apply_list.Remove( current );
					}
					current = next;
				}

				m_apply_clean = false;
			}
		}

		/// <summary>
		/// 後始末
		/// </summary>
		private void OnDestroy()
		{
			// Clears the static reference, after which IsInitialized reports false.
			s_instance = null;
		}

		/// <summary>
		/// 初期化済み判定
		/// </summary>
		public static bool IsInitialized()
		{
			// Becomes true in Awake and false in OnDestroy.
			return ( s_instance != null ) ? true : false;
		}

		/// <summary>
		/// ストレージ生成
		/// </summary>
		public static int CreateTextureStorage( TexSize block_size, TexSize storage_size )
		{
			// Falls back to the instance's default format (ARGB32 unless changed) and default
			// mipmap setting (false unless changed).
			return CreateTextureStorage( block_size, storage_size, s_instance.m_tex_format_def, s_instance.m_mipmap_def );
		}

		/// <summary>
		/// ストレージ生成
		/// </summary>
		public static int CreateTextureStorage( TexSize block_size, TexSize storage_size, TextureFormat format )
		{
			return CreateTextureStorage( block_size, storage_size, format, s_instance.m_mipmap_def );
		}

		/// <summary>
		/// ストレージ生成
		/// </summary>
		public static int CreateTextureStorage( TexSize block_size, TexSize storage_size, TextureFormat format, bool mipmap )
		{
			// This overload checks IsInitialized; other static members that use s_instance
			// dereference it directly.
			if ( !IsInitialized() ) {
				return TEX_STORAGE_INVALID_NO;
			}

			// Takes the lowest unused number from 0 to 127 for this block size, so each size can
			// have at most 128 atlases at once.
			int storage_no = s_instance.getStorageEmptyNo( block_size );
			if ( storage_no == TEX_STORAGE_INVALID_NO ) {
				return TEX_STORAGE_INVALID_NO;
			}

			TextureStorage storage = new TextureStorage();
			// On failure the number's flag stays clear, so the number can be handed out again.
			if ( storage.CreateTexture( block_size, storage_size, format, mipmap ) == null ) {
				return TEX_STORAGE_INVALID_NO;
			}

			// The number is flagged and the atlas added to the non-full list only after its
			// texture exists.
			s_instance.setStorageNoFlagOn( block_size, storage_no );
			((SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[(int)block_size]).Add( storage_no, storage );

			return storage_no;
		}

		/// <summary>
		/// 全ブロックサイズのストレージを未使用判定しストレージを破棄する
		/// </summary>
		public static void CleanTextureStorageAll()
		{
			// Runs CleanTextureStorage for each of the 8 block sizes in turn.
			for ( int block_size = 0; block_size < (int)TexSize.TEX_SIZE_NUM; block_size++ ) {
				CleanTextureStorage( (TexSize)block_size );
			}
		}

		/// <summary>
		/// ブロックサイズのストレージを未使用判定しストレージを破棄する
		/// </summary>
		public static void CleanTextureStorage( TexSize block_size )
		{
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[(int)block_size];
			IList<int> keys = list.Keys;
			IList<TextureStorage> values = list.Values;
			// Walks backward because Remove shifts later indices down. Only the non-full list is
			// scanned, and only atlases with no registrations are destroyed.
			for ( int i = keys.Count - 1; i >= 0; i-- ) {
				if ( values[i].UsedNum == 0 ) {
					int storage_no = keys[i];
					// UnityEngine.Object.Destroy frees the atlas texture; after that the storage
					// number's flag is cleared so it can be reused.
					Destroy( values[i].GetTexture() );
					list.Remove( storage_no );
					s_instance.setStorageNoFlagOff( block_size, storage_no );
					// Lets the next Update prune this atlas from the apply list.
					s_instance.m_apply_clean = true;
				}
			}
		}

		/// <summary>
		/// ストレージ破棄
		/// </summary>
		public static void DestroyTextureStorage( TexSize block_size, int storage_no )
		{
			int block_size_i = (int)block_size;
			// A number whose flag is clear is ignored, so destroying the same atlas twice does
			// nothing.
			if ( ( s_instance.m_storage_no_flag[block_size_i, storage_no / 32] & ( 1 << ( storage_no % 32 ) ) ) <= 0 ) {
				return;
			}

			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			// Looks in the non-full list first and otherwise goes to the full list. ReleaseForce
			// zeroes UsedNum before the texture is destroyed, so queued work for this atlas is
			// skipped later.
			if ( list.ContainsKey( storage_no ) ) {
				list[storage_no].ReleaseForce();
				Destroy( list[storage_no].GetTexture() );
				list.Remove( storage_no );
			} else {
				((SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i])[storage_no].ReleaseForce();
				Destroy( ((SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i])[storage_no].GetTexture() );
				((SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i]).Remove( storage_no );
			}
			// Frees the number and asks Update to prune the apply list.
			s_instance.setStorageNoFlagOff( block_size, storage_no );
			s_instance.m_apply_clean = true;
		}

		/// <summary>
		/// 全ストレージ破棄
		/// </summary>
		public static void DestroyTextureStorageAll()
		{
			// Flags in m_storage_no_flag are cleared too, so storage numbers can be used again
			// after this.
			for ( int block_size_i = 0; block_size_i < (int)TexSize.TEX_SIZE_NUM; block_size_i++ ) {
				// Textures of both non-full and full atlases are destroyed; the storage objects
				// are then dropped with the lists rather than released one by one.
				foreach ( TextureStorage storage in ((SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i]).Values ) {
					Destroy( storage.GetTexture() );
				}
				foreach ( TextureStorage storage in ((SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i]).Values ) {
					Destroy( storage.GetTexture() );
				}
				for ( int k = 0; k <= s_instance.m_storage_no_flag.GetUpperBound( 1 ); k++ ) {
					s_instance.m_storage_no_flag[block_size_i, k] = 0;
				}
				((SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i]).Clear();
				((SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i]).Clear();
			}
			// Both queues are emptied, so Update never reaches a destroyed atlas. The clean flag
			// can be reset because the apply list is already empty.
			s_instance.m_storage_texture_apply_list.Clear();
			s_instance.m_storage_texture_regist_list.Clear();
			s_instance.m_apply_clean = false;
		}

		/// <summary>
		/// テクスチャ登録
		/// </summary>
		public static TextureRegistInfo Regist( Texture2D texture )
		{
			// Copies pixels at once without applying, so the atlas is put on the apply list and
			// needs Apply or ApplyRequest before the copy shows.
			return Regist( texture, false );
		}

		/// <summary>
		/// テクスチャ登録
		/// </summary>
		public static TextureRegistInfo Regist( Texture2D texture, bool apply )
		{
			// Picks or creates a suitable atlas for the image's block size.
			return s_instance.regist( texture, apply, false );
		}

		/// <summary>
		/// テクスチャ登録
		/// </summary>
		public static TextureRegistInfo Regist( Texture2D texture, int storage_no )
		{
			// Targets one atlas by number. It returns null if that atlas is full, absent for the
			// image's block size or of a different format.
			return s_instance.regist( texture, storage_no, false, false );
		}

		/// <summary>
		/// テクスチャ登録
		/// </summary>
		public static TextureRegistInfo Regist( Texture2D texture, int storage_no, bool apply )
		{
			return s_instance.regist( texture, storage_no, apply, false );
		}

		/// <summary>
		/// テクスチャ登録（分散）
		/// </summary>
		public static TextureRegistInfo RegistRequest( Texture2D texture )
		{
			// The returned info is valid at once, but the pixels are copied in a later Update; the
			// source image must stay alive until then.
			return RegistRequest( texture, false );
		}
		
		/// <summary>
		/// テクスチャ登録（分散）
		/// </summary>
		public static TextureRegistInfo RegistRequest( Texture2D texture, bool apply )
		{
			// Deferred counterpart of Regist(texture, apply).
			return s_instance.regist( texture, apply, true );
		}

		/// <summary>
		/// テクスチャ登録（分散）
		/// </summary>
		public static TextureRegistInfo RegistRequest( Texture2D texture, int storage_no )
		{
			// Deferred counterpart of Regist(texture, storage_no).
			return s_instance.regist( texture, storage_no, false, true );
		}
		
		/// <summary>
		/// テクスチャ登録（分散）
		/// </summary>
		public static TextureRegistInfo RegistRequest( Texture2D texture, int storage_no, bool apply )
		{
			return s_instance.regist( texture, storage_no, apply, true );
		}

		/// <summary>
		/// 未処理の登録要求の有無判定（分散）
		/// </summary>
		public static bool IsRemainRegistRequest()
		{
			// True while Update still has copies left in its queue.
			return ( s_instance.m_storage_texture_regist_list.Count > 0 ) ? true : false;
		}

		/// <summary>
		/// テクスチャ登録済み判定（分散）
		/// </summary>
		public static bool IsRegistFinished( TextureRegistInfo reg_info )
		{
			foreach ( RegistRequestInfo info in s_instance.m_storage_texture_regist_list ) {
				// Compares atlas textures, so this returns false while any queued copy targets the
				// same atlas, not only the one made for reg_info.
				if ( reg_info.texture.Equals( info.tex_storage.GetTexture() ) ) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// テクスチャ登録済み判定（分散）
		/// </summary>
		public static bool IsRegistFinished( int reg_id )
		{
			// Resolves the id to its atlas first, then does the same atlas-wide check as the
			// overload above.
			Texture2D texture = GetTexture( reg_id );
			foreach ( RegistRequestInfo info in s_instance.m_storage_texture_regist_list ) {
				if ( texture.Equals( info.tex_storage.GetTexture() ) ) {
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 解除処理
		/// </summary>
		public static void Release( TextureRegistInfo reg_info )
		{
			// Releases by the id stored in the info.
			TextureStorageManager.Release( reg_info.reg_id );
		}

		/// <summary>
		/// 解除処理
		/// </summary>
		public static void Release( int reg_id )
		{
			// Decodes the four fields from the id with the BitVector32 sections built in Awake.
			int storage_no = s_instance.getStorageNo( reg_id );
			TexSize block_size = s_instance.getRegistBlockSize( reg_id );
			int reg_block_u = s_instance.getRegistBlockU( reg_id );
			int reg_block_v = s_instance.getRegistBlockV( reg_id );

			TextureStorage storage;
			int block_size_i = (int)block_size;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			// A release in a full atlas also moves it back to the non-full list, because it now
			// has a free block that the automatic regist can find.
			if ( list.ContainsKey( storage_no ) ) {
				storage = list[storage_no];
				storage.Release( reg_block_u, reg_block_v );
			} else {
				SortedList<int, TextureStorage> list_full = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i];
				if ( list_full.ContainsKey( storage_no ) ) {
					storage = list_full[storage_no];
					storage.Release( reg_block_u, reg_block_v );

					list_full.Remove( storage_no );
					list.Add( storage_no, storage );
				}
			}
		}

		/// <summary>
		/// 解除処理
		/// </summary>
		public static void Release( TexSize block_size, int storage_no )
		{
			// Clears every block of one atlas at once; a full atlas is moved back to the non-full
			// list just as in the single release.
			TextureStorage storage;
			int block_size_i = (int)block_size;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			if ( list.ContainsKey( storage_no ) ) {
				storage = list[storage_no];
				storage.ReleaseAll();
			} else {
				SortedList<int, TextureStorage> list_full = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i];
				if ( list_full.ContainsKey( storage_no ) ) {
					storage = list_full[storage_no];
					storage.ReleaseAll();

					list_full.Remove( storage_no );
					list.Add( storage_no, storage );
				}
			}
		}

		/// <summary>
		/// テクスチャ変更反映
		/// </summary>
		public static void Apply()
		{		
			// Applies each listed atlas at once, skipping any with no registrations. An atlas is
			// listed once per registration made without apply, so it can be applied several times
			// in one call.
			foreach ( TextureStorage storage in s_instance.m_storage_texture_apply_list ) {
				if ( storage.UsedNum > 0 ) {	// 開放されていたら処理しない
					storage.Apply();
				}
			}
			// Emptying the list also removes the entries Update would have applied; the clean flag
			// is reset because no entries remain to prune.
			s_instance.m_storage_texture_apply_list.Clear();
			s_instance.m_apply_clean = false;
		}

		/// <summary>
		/// テクスチャ変更反映（分散）
		/// </summary>
		public static void ApplyRequest()
		{
			// The apply list is then worked in Update, within the time budget, after the copy
			// queue drains.
			s_instance.m_apply_request = true;
		}

		/// <summary>
		/// テクスチャ変更反映（分散）キャンセル
		/// </summary>
		public static void CancelApplyRequest()
		{
			// Entries already on the apply list stay there until a later Apply or ApplyRequest.
			s_instance.m_apply_request = false;
		}

		/// <summary>
		/// ストレージの存在検査
		/// </summary>
		public static bool IsTextureStorageExist( int reg_id )
		{
			// Looks up the atlas by the block size and storage number encoded in the id.
			return TextureStorageManager.IsTextureStorageExist( s_instance.getRegistBlockSize( reg_id ), s_instance.getStorageNo( reg_id ) );
		}

		/// <summary>
		/// ストレージの存在検査
		/// </summary>
		public static bool IsTextureStorageExist( TexSize block_size, int storage_no )
		{
			// An atlas counts as existing whether it sits in the non-full or the full list for its
			// size.
			int block_size_i = (int)block_size;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			if ( list.ContainsKey( storage_no ) ) {
				return true;
			}

			list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i];
			if ( list.ContainsKey( storage_no ) ) {
				return true;
			}

			return false;
		}

		/// <summary>
		/// テクスチャの存在検査
		/// </summary>
		public static bool IsTextureExist( int reg_id )
		{
			// Decodes all four id fields and checks the block's used flag.
			return IsTextureExist( s_instance.getRegistBlockSize( reg_id ), s_instance.getStorageNo( reg_id ), s_instance.getRegistBlockU( reg_id ), s_instance.getRegistBlockV( reg_id ) );
		}

		/// <summary>
		/// テクスチャの存在検査
		/// </summary>
		public static bool IsTextureExist( TexSize block_size, int storage_no, int block_u, int block_v )
		{
			// False when the atlas is missing; otherwise it reflects whether that exact block is
			// still flagged.
			TextureStorage storage = null;
			int block_size_i = (int)block_size;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			if ( list.ContainsKey( storage_no ) ) {
				storage = list[storage_no];
			} else {
				list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i];
				if ( list.ContainsKey( storage_no ) ) {
					storage = list[storage_no];
				}
			}

			if ( storage == null ) {
				return false;
			}

			return storage.IsBlockFlagOn( block_u, block_v );
		}

		/// <summary>
		/// 登録したストレージテクスチャの取得
		/// </summary>
		public static Texture2D GetTexture( int reg_id )
		{
			// Returns the whole atlas texture, or null once its atlas has been destroyed or
			// cleaned away.
			TextureStorage storage = null;
			int storage_no = s_instance.getStorageNo( reg_id );
			TexSize block_size = s_instance.getRegistBlockSize( reg_id );
			int block_size_i = (int)block_size;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			if ( list.ContainsKey( storage_no ) ) {
				storage = list[storage_no];
			} else {
				list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i];
				if ( list.ContainsKey( storage_no ) ) {
					storage = list[storage_no];
				}
			}

			if ( storage == null ) {
				return null;
			}

			return storage.GetTexture();
		}

		/// <summary>
		/// 登録したストレージテクスチャ情報を取得
		/// </summary>
		public static TextureRegistInfo GetTextureRegistInfo( int reg_id )
		{
			TextureStorage storage = null;
			int storage_no = s_instance.getStorageNo( reg_id );
			TexSize block_size = s_instance.getRegistBlockSize( reg_id );
			int reg_block_u = s_instance.getRegistBlockU( reg_id );
			int reg_block_v = s_instance.getRegistBlockV( reg_id );

			int block_size_i = (int)block_size;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[block_size_i];
			if ( list.ContainsKey( storage_no ) ) {
				storage = list[storage_no];
			} else {
				list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_full_list[block_size_i];
				if ( list.ContainsKey( storage_no ) ) {
					storage = list[storage_no];
				}
			}

			if ( storage == null ) {
				return null;
			}

			TextureRegistInfo info = new TextureRegistInfo();

			// The size comes from the block's record, so a released block gives zero scales while
			// its offsets are still computed.
			Vector2 size = storage.GetRegTextureSize( reg_block_u, reg_block_v );
			// Same derivation as in regist_tex, so for a live block the rebuilt info matches the
			// one returned at registration.
			float block_size_ratio = (float)TextureStorageManager.TexSizeToInt( block_size ) / (float)TextureStorageManager.TexSizeToInt( storage.TexStorageSize );
			info.reg_id = reg_id;
			info.u_scale = size.x / (float)storage.GetTexture().width;
			info.v_scale = size.y / (float)storage.GetTexture().height;
			info.u_offset = block_size_ratio * reg_block_u;
			info.v_offset = block_size_ratio * reg_block_v;
			info.block_size = block_size;
			info.storage_no = storage_no;
			info.texture = storage.GetTexture();

			return info;
		}
		
		/// <summary>
		/// ストレージサイズをInt型の値に変換
		/// </summary>
		public static int TexSizeToInt( TexSize tex_size )
		{
			// Example: TEX_SIZE_128 (2) gives 32 << 2 = 128, and TEX_SIZE_4096 (7) gives 4096.
			return 0x20 << (int)tex_size;
		}

		/// <summary>
		/// メッシュのUV値を登録テクスチャ用に変更する
		/// </summary>
		public static void MeshUVConvert( int reg_id, Mesh mesh, Material material )
		{
			// Rebuilds the scale and offset from the id and passes them to the worker overload.
			TextureRegistInfo info = TextureStorageManager.GetTextureRegistInfo( reg_id );

			TextureStorageManager.MeshUVConvert( info.texture, info.u_scale, info.v_scale, info.u_offset, info.v_offset, mesh, material );
		}

		/// <summary>
		/// メッシュのUV値を登録テクスチャ用に変更する
		/// </summary>
		public static void MeshUVConvert( TextureRegistInfo reg_info, Mesh mesh, Material material )
		{
			// Uses the values already stored in the info without looking the atlas up again.
			TextureStorageManager.MeshUVConvert( reg_info.texture, reg_info.u_scale, reg_info.v_scale, reg_info.u_offset, reg_info.v_offset, mesh, material );
		}

		/// <summary>
		/// メッシュのUV値を登録テクスチャ用に変更する
		/// </summary>
		public static void MeshUVConvert( Texture2D texture, float u_scale, float v_scale, float u_offset, float v_offset, Mesh mesh, Material material )
		{
			// Each UV becomes uv * scale + offset. Example: with scale (0.0977, 0.0586) and offset
			// (0.375, 0.25), UV (1, 1) becomes (0.4727, 0.3086). The mesh is rewritten in place,
			// so a second call maps the already-mapped UVs again.
			Vector2[] new_uv = new Vector2[mesh.uv.Length];
			for ( int i = 0; i < mesh.uv.Length; i++ ) {
				new_uv[i].x = mesh.uv[i].x * u_scale + u_offset;
				new_uv[i].y = mesh.uv[i].y * v_scale + v_offset;
			}
			mesh.uv = new_uv;

			// The material is pointed at the atlas so that the new UVs sample the packed image.
			material.mainTexture = texture;
		}

		/// <summary>
		/// デフォルトのストレージテクスチャサイズ設定
		/// </summary>
		public static TexSize TexSizeStorageDef {
			// Atlas size used when regist has to create an atlas by itself; the default is 1024,
			// so images needing a larger block fail to register unless this is raised.
			get { return s_instance.m_tex_size_storage_def; }
			set { s_instance.m_tex_size_storage_def = value; }
		}

		/// <summary>
		/// ストレージ生成時のミップマップ使用設定
		/// </summary>
		public static bool MipmapDef {
			// Mipmap flag passed to atlases created through the shorter CreateTextureStorage
			// overloads.
			get { return s_instance.m_mipmap_def; }
			set { s_instance.m_mipmap_def = value; }
		}

		/// <summary>
		/// ストレージ生成時のフォーマット設定
		/// </summary>
		public static TextureFormat TextureFormatDef {
			// Format used by the shortest CreateTextureStorage overload; automatic registration
			// uses the image's own format instead.
			get { return s_instance.m_tex_format_def; }
			set { s_instance.m_tex_format_def = value; }
		}

		/// <summary>
		/// 分散登録時の所要時間設定
		/// </summary>
		public static int AsyncFuncTimeout {
			// Per-frame budget, in milliseconds, for the copy and apply work in Update.
			get { return s_instance.m_async_func_timeout; }
			set { s_instance.m_async_func_timeout = value; }
		}

		/// <summary>
		/// ブロックサイズの位置判定
		/// </summary>
		private TexSize getBlockSize( int width, int height )
		{
			// The block must cover the longer side, because blocks are square.
			int target_size;
			if ( width > height ) {
				target_size = width;
			} else {
				target_size = height;
			}

			// Finds the smallest size whose side is at least the target: 100x60 gives 128, 33
			// gives 64, 32 gives 32. A side above 4096 runs the loop to TEX_SIZE_NUM.
			TexSize block_size = TexSize.TEX_SIZE_32;
			for ( ; block_size < TexSize.TEX_SIZE_NUM; block_size++ ) {
				if ( TexSizeToInt( block_size ) >= target_size ) {
					break;
				}
			}
			return block_size;
		}

		/// <summary>
		/// テクスチャの登録
		/// </summary>
		private TextureRegistInfo regist( Texture2D texture, bool apply, bool request )
		{
			// The image's longer side decides which per-size list is searched.
			TexSize block_size = s_instance.getBlockSize( texture.width, texture.height );

			int storage_no = TEX_STORAGE_INVALID_NO;
			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[(int)block_size];
			for ( int i = 0; i < list.Count; i++ ) {
				// Uses the first non-full atlas in ascending storage number whose format equals
				// the image's format; pixels are copied with SetPixels, so mixing formats is not
				// allowed.
				if ( list.Values[i].TexFormat == texture.format ) {	// フォーマットが違う場合は登録不可
					storage_no = list.Keys[i];
					break;
				}
			}
			if ( storage_no == TEX_STORAGE_INVALID_NO ) {
				// With no match, creates an atlas of the default size, in the image's format and
				// with the default mipmap setting. For example, a 2048 block against the 1024
				// default fails, and null is returned.
				storage_no = CreateTextureStorage( block_size, s_instance.m_tex_size_storage_def, texture.format );
			}
			if ( storage_no == TEX_STORAGE_INVALID_NO ) {
				return null;
			}

			return s_instance.regist_tex( texture, block_size, storage_no, apply, request );
		}

		/// <summary>
		/// テクスチャの登録
		/// </summary>
		private TextureRegistInfo regist( Texture2D texture, int storage_no, bool apply, bool request )
		{
			TexSize block_size = s_instance.getBlockSize( texture.width, texture.height );

			SortedList<int, TextureStorage> list = (SortedList<int, TextureStorage>)s_instance.m_storage_texture_list[(int)block_size];
			// Only the non-full list is consulted, so a full atlas number returns null just like
			// an unknown one.
			if ( !list.ContainsKey( storage_no ) || list[storage_no].TexFormat != texture.format ) {	// フォーマットが違う場合は登録不可
				return null;
			}

			return s_instance.regist_tex( texture, block_size, storage_no, apply, request );
		}

		/// <summary>
		/// テクスチャの登録
		/// </summary>
		private TextureRegistInfo regist_tex( Texture2D texture, TexSize block_size, int storage_no, bool apply, bool no_trans )
		{
			// Callers have already confirmed that this number is in the non-full list for the
			// size.
			TextureStorage storage = ((SortedList<int, TextureStorage>)m_storage_texture_list[(int)block_size])[storage_no];
			int reg_block_u, reg_block_v;
			// Fails when the atlas has no free block left.
			if ( storage.Regist( texture, out reg_block_u, out reg_block_v, apply, no_trans ) == false ) {
				return null;
			}

			// Offsets are measured in atlas UV units. Example: a 128 block in a 1024 atlas gives
			// ratio 0.125, so block (3, 2) has offset (0.375, 0.25).
			float block_size_ratio = (float)TextureStorageManager.TexSizeToInt( block_size ) / (float)TextureStorageManager.TexSizeToInt( storage.TexStorageSize );
			TextureRegistInfo info = new TextureRegistInfo();
			info.reg_id = createID( block_size, storage_no, reg_block_u, reg_block_v );
			// Scale uses the image's own size rather than the block size. For example, 100x60 in a
			// 1024 atlas gives (0.0977, 0.0586), which covers only the filled part of the block.
			info.u_scale = (float)texture.width / (float)storage.GetTexture().width;
			info.v_scale = (float)texture.height / (float)storage.GetTexture().height;
			info.u_offset = block_size_ratio * reg_block_u;
			info.v_offset = block_size_ratio * reg_block_v;
			info.block_size = block_size;
			info.storage_no = storage_no;
			info.texture = storage.GetTexture();

			// Only copies made without apply need a later upload; one entry is added per such
			// registration.
			if ( apply == false ) {
				m_storage_texture_apply_list.AddLast( storage );
			}
			// For a deferred copy, the request records the exact block reserved above, so Update
			// writes into that slot.
			if ( no_trans ) {
				RegistRequestInfo regist_info = new RegistRequestInfo();
				regist_info.texture = texture;
				regist_info.block_u = reg_block_u;
				regist_info.block_v = reg_block_v;
				regist_info.apply = apply;
				regist_info.tex_storage = storage;
				m_storage_texture_regist_list.AddLast( regist_info );
			}

			// Once the last block is used, the atlas moves to the full list, so automatic
			// registration stops finding it until a release moves it back.
			if ( storage.RestNum == 0 ) {
				((SortedList<int, TextureStorage>)m_storage_texture_full_list[(int)block_size]).Add( storage_no, storage );
				((SortedList<int, TextureStorage>)m_storage_texture_list[(int)block_size]).Remove( storage_no );
			}

			return info;
		}

		/// <summary>
		/// 空きストレージ番号の取得
		/// </summary>
		private int getStorageEmptyNo( TexSize block_size )
		{
			// Walks numbers 0 to 127 and returns the first clear bit, or TEX_STORAGE_INVALID_NO
			// when all are taken.
			int block_size_i = (int)block_size;
			for ( int i = 0; i < USER_SETTING_TEX_STORAGE_NUM; i++ ) {
				if ( ( m_storage_no_flag[block_size_i, i / 32] & ( 1 << ( i % 32 ) ) ) > 0 ) {
					continue;
				}
				return i;
			}
			return TEX_STORAGE_INVALID_NO;
		}

		/// <summary>
		/// ストレージ番号フラグの設定ON
		/// </summary>
		private void setStorageNoFlagOn( TexSize block_size, int storage_no )
		{
			// The word index is number / 32 and the bit is number % 32; for example, number 40 is
			// bit 8 of word 1.
			m_storage_no_flag[(int)block_size, storage_no / 32] |= ( uint )( 1 << ( ( storage_no % 32 ) & 0x1f ) );
		}

		/// <summary>
		/// ストレージ番号フラグの設定OFF
		/// </summary>
		private void setStorageNoFlagOff( TexSize block_size, int storage_no )
		{
			// Clears the same bit that setStorageNoFlagOn sets.
			m_storage_no_flag[(int)block_size, storage_no / 32] &= ~( uint )( 1 << ( ( storage_no % 32 ) & 0x1f ) );
		}

		/// <summary>
		/// 登録情報ID作成処理
		/// </summary>
		private int createID( TexSize block_size, int storage_no, int block_u, int block_v )
		{
			// Out-of-range parts give TEX_REG_INVALID_ID instead of an id; block indices must be
			// below 127 and storage numbers below 32766.
			if ( block_size >= TexSize.TEX_SIZE_NUM || storage_no < 0 || storage_no >= TEX_REG_ID_STORAGE_NO_MAX || block_u < 0 || block_u >= TEX_REG_ID_U_BLOCK_MAX || block_v < 0 || block_v >= TEX_REG_ID_V_BLOCK_MAX ) {
				return TEX_REG_INVALID_ID;
			}

			// Each part is written into its own bit section, and Data returns the packed 32-bit
			// value.
			BitVector32 reg_id = new BitVector32();
			reg_id[m_reg_id_section_storage_no] = storage_no;
			reg_id[m_reg_id_section_u_block] = block_u;
			reg_id[m_reg_id_section_v_block] = block_v;
			reg_id[m_reg_id_section_block_size] = (int)block_size;

			return reg_id.Data;
		}

		/// <summary>
		/// 登録情報ブロックサイズの取得
		/// </summary>
		private TexSize getRegistBlockSize( int reg_id )
		{
			// Wraps the id back into a BitVector32 and reads bits 29-31; a negative id decodes the
			// same way as any other.
			BitVector32 id = new BitVector32( reg_id );
			return (TexSize)id[m_reg_id_section_block_size];
		}

		/// <summary>
		/// 登録情報ストレージ番号の取得
		/// </summary>
		private int getStorageNo( int reg_id )
		{
			BitVector32 id = new BitVector32( reg_id );
			// Bits 0-14 of the id.
			return (int)id[m_reg_id_section_storage_no];
		}

		/// <summary>
		/// 登録情報uブロック番号の取得
		/// </summary>
		private int getRegistBlockU( int reg_id )
		{
			BitVector32 id = new BitVector32( reg_id );
			// Bits 15-21 of the id.
			return (int)id[m_reg_id_section_u_block];
		}

		/// <summary>
		/// 登録情報vブロック番号の取得
		/// </summary>
		private int getRegistBlockV( int reg_id )
		{
			BitVector32 id = new BitVector32( reg_id );
			// Bits 22-28 of the id.
			return (int)id[m_reg_id_section_v_block];
		}
	}
}
