using UnityEngine;

namespace Dalmeria.Arrow.Battle
{
	public partial class BattleCharacter : BattleGameObject
	{
		/// <summary>
		/// Mrn's active: jump up (slowing by dec_speed a frame at 30 fps), hover, fall back at the jump speed, land.
		/// The speeds are the sequence's float params 0 and 1.
		/// </summary>
		public partial class BattleSeqMrnActive : BattleCharacter.SeqBase
		{
			private MotionSeq	mot_seq		= MotionSeq.STANDBY;
			private float		jmp_speed	= 0.0f;
			private float		dec_speed	= 0.0f;

			public BattleSeqMrnActive( BattleCharacter player, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static SeqBase Factory( BattleCharacter character, BattleCharacter.SeqState seq_state, BattleCharacter.SeqType seq_type )
			{
				return new BattleSeqMrnActive( character, seq_state, seq_type );
			}

			public override void Init()
			{
				m_character.SetMultiAnimeProgressNo( m_character.m_chara_setting.active_motion_num );
				jmp_speed = m_character.GetSequenceFloatParam( 0 );
				dec_speed = m_character.GetSequenceFloatParam( 1 );
				mot_seq = MotionSeq.STANDBY;
			}

			public override void Exit()
			{
				m_character.Speed = 0;
				m_character.AtTargetEnable = true;
			}
		}

		/// <summary>
		/// ArgPassive002: runs as the common sequence (BattleSeqComPassive002); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqArgPassive002 : BattleSeqComPassive002
		{
			public BattleSeqArgPassive002( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqArgPassive002( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// AstActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqAstActive : BattleSeqComActive
		{
			public BattleSeqAstActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqAstActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// AstPassive002: runs as the common sequence (BattleSeqComPassive002); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqAstPassive002 : BattleSeqComPassive002
		{
			public BattleSeqAstPassive002( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqAstPassive002( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// BadActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqBadActive : BattleSeqComActive
		{
			public BattleSeqBadActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqBadActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// BanPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqBanPassive001 : BattleSeqComPassive001
		{
			public BattleSeqBanPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqBanPassive001( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// BphActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqBphActive : BattleSeqComActive
		{
			public BattleSeqBphActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqBphActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// BswPassive002: runs as the common sequence (BattleSeqComPassive002); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqBswPassive002 : BattleSeqComPassive002
		{
			public BattleSeqBswPassive002( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqBswPassive002( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// CsoActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqCsoActive : BattleSeqComActive
		{
			public BattleSeqCsoActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqCsoActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// CsoPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqCsoPassive001 : BattleSeqComPassive001
		{
			public BattleSeqCsoPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqCsoPassive001( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// GekActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqGekActive : BattleSeqComActive
		{
			public BattleSeqGekActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqGekActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// GekPassive002: runs as the common sequence (BattleSeqComPassive002); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqGekPassive002 : BattleSeqComPassive002
		{
			public BattleSeqGekPassive002( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqGekPassive002( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IkiDeath: runs as the common sequence (BattleSeqComDeath); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIkiDeath : BattleSeqComDeath
		{
			public BattleSeqIkiDeath( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIkiDeath( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IkiPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIkiPassive001 : BattleSeqComPassive001
		{
			public BattleSeqIkiPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIkiPassive001( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IkiPassive002: runs as the common sequence (BattleSeqComPassive002); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIkiPassive002 : BattleSeqComPassive002
		{
			public BattleSeqIkiPassive002( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIkiPassive002( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IkiPassive003: runs as the common sequence (BattleSeqComPassive003); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIkiPassive003 : BattleSeqComPassive003
		{
			public BattleSeqIkiPassive003( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIkiPassive003( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IorActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIorActive : BattleSeqComActive
		{
			public BattleSeqIorActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIorActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IosActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIosActive : BattleSeqComActive
		{
			public BattleSeqIosActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIosActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IrgActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIrgActive : BattleSeqComActive
		{
			public BattleSeqIrgActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIrgActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// IrgPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqIrgPassive001 : BattleSeqComPassive001
		{
			public BattleSeqIrgPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqIrgPassive001( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// JabActive: runs as the common sequence (BattleSeqComActive); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqJabActive : BattleSeqComActive
		{
			public BattleSeqJabActive( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqJabActive( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// JabPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqJabPassive001 : BattleSeqComPassive001
		{
			public BattleSeqJabPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqJabPassive001( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// MirPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqMirPassive001 : BattleSeqComPassive001
		{
			public BattleSeqMirPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqMirPassive001( character, seq_state, seq_type );
			}
		}

		/// <summary>
		/// MrnPassive001: runs as the common sequence (BattleSeqComPassive001); its own motions come from the character's settings.
		/// </summary>
		public class BattleSeqMrnPassive001 : BattleSeqComPassive001
		{
			public BattleSeqMrnPassive001( BattleCharacter player, SeqState seq_state, SeqType seq_type )
				: base( player, seq_state, seq_type )
			{
			}

			public static new SeqBase Factory( BattleCharacter character, SeqState seq_state, SeqType seq_type )
			{
				return new BattleSeqMrnPassive001( character, seq_state, seq_type );
			}
		}
	}
}
