/*
 * Shows the player-side counter-chance cut-in and reports when it has finished.
 * CreateCounterChance loads the prefab under the HUD canvas, and onAwake builds the cut-in as a
 * hidden child. StartCounterChance sets up the cut-in with the character's sprite, shows it and
 * limits the HUD to the wave display. onUpdate waits in CUTIN for the cut-in animation to end,
 * then restores the full HUD, turns the lightning off if no counter-chance active skill remains
 * available, and enters END, which IsEnd reports. DeleteCounterChance destroys the whole object.
 */
namespace Dalmeria.Arrow.Battle
{
    using System;
    using UnityEngine;

    public class BattleCounterChancePlayer : BattleObject
    {
        [SerializeField]
        private GameObject m_cutin_prefab;
        private BattleCounterChanceCutin m_cutin;
        private BattleCharacter m_character;
        [SerializeField]
        private GameObject m_radial_lines;
        private SeqType m_seq_type;
        private const string PATH = "Battle/Prefabs/BattleCounterChancePlayer";

        public static BattleCounterChancePlayer CreateCounterChance(BattleCharacter character)
        {
            GameObject gameObject = (GameObject) Instantiate(Resources.Load(PATH));
            BattleCounterChancePlayer component = gameObject.GetComponent<BattleCounterChancePlayer>();
            component.m_character = character;
            component.PauseLevel = 267;
            gameObject.name = gameObject.name.Replace("(Clone)", string.Empty);
            gameObject.transform.SetParent(BattleHud.GetInstance().HudRootCanvas.transform);
            // Takes the lightning element's sibling index; when both share the canvas, this puts
            // the object just before it in draw order.
            gameObject.transform.SetSiblingIndex(BattleHud.GetInstance().GetCounterChanceLightningIndex());
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.transform.localEulerAngles = Vector3.zero;
            gameObject.transform.localScale = Vector3.one;
            RectTransform transform = gameObject.GetComponent<RectTransform>();
            // Zero offsets make the rect's edges sit on its anchors.
            transform.offsetMin = new Vector2(0f, 0f);
            transform.offsetMax = new Vector2(0f, 0f);
            return component;
        }

        public void DeleteCounterChance()
        {
            Destroy(base.gameObject);
        }

        public bool IsEnd() => 
            (this.m_seq_type == SeqType.END);

        protected override void onAwake()
        {
            // Created hidden, so the cut-in stays inactive until StartCounterChance shows it.
            GameObject obj2 = (GameObject) Instantiate(this.m_cutin_prefab);
            obj2.name = obj2.name.Replace("(Clone)", string.Empty);
            obj2.transform.SetParent(base.transform);
            obj2.transform.localPosition = Vector3.zero;
            obj2.transform.localEulerAngles = Vector3.zero;
            obj2.transform.localScale = Vector3.one;
            obj2.SetActive(false);
            this.m_cutin = obj2.GetComponent<BattleCounterChanceCutin>();
        }

        protected override void onDestroy()
        {
        }

        protected override void onUpdate()
        {
            switch (this.m_seq_type)
            {
                case SeqType.CUTIN:
                    if (this.m_cutin.IsEnd())
                    {
                        BattleHud.GetInstance().SetLayoutDispOn();
                        // The lightning stays on only while the party still has a counter-chance
                        // active skill available.
                        if (!BattleSystemManager.GetInstance().GetParty(false).IsAvailableCounterChanceActiveSkill())
                        {
                            BattleHud.GetInstance().SetCounterChanceLightning(false);
                        }
                        this.m_seq_type = SeqType.END;
                    }
                    break;
            }
        }

        public void StartCounterChance()
        {
            // Must be called after creation; until then m_seq_type is NONE and onUpdate does
            // nothing.
            this.m_cutin.Setup(this.m_character, this.m_character.GetCutinSprite());
            this.m_cutin.gameObject.SetActive(true);
            BattleHud.GetInstance().SetLayoutDispWaveOnly();
            this.m_seq_type = SeqType.CUTIN;
        }

        private enum SeqType
        {
            NONE,
            CUTIN,
            END,
            NUM
        }
    }
}
