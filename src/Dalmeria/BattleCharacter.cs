///--------------------------------------------
/// バトルキャラクタークラス
///--------------------------------------------
using UnityEngine;


namespace Dalmeria{
	namespace Arrow{
		namespace Battle{
////////////////////////////////////////////////
//バトルキャラクタークラス
////////////////////////////////////////////////
public partial class BattleCharacter : BattleGameObject
{
/// シーケンス実行許可設定（歩行）
public class SeqPermissionSettingWalk : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingWalk() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Factory is declared static new, so it hides the base SeqPermissionSetting.Factory rather
		// than overriding it. A caller gets this walking setting only by naming
		// SeqPermissionSettingWalk.Factory, and each call builds a fresh instance that holds no
		// state.
		return new SeqPermissionSettingWalk();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		// Walking is the one setting in this document whose normal-attack check returns true;
		// every other class here returns false for it.
		return true;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		// No other setting in this document reports a passive skill as allowed.
		return true;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		// Walking still refuses the apparent-death passive. Only SeqPermissionSettingDeath returns
		// true for that check.
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		// This is the only setting here that returns true for the body-push check. Every other
		// class refuses overlap correction.
		return true;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		// Walking and the attack, active, passive and ban-passive settings are the ones here that
		// allow the front-line update.
		return true;
	}
}

/// シーケンス実行許可設定（ダメージ：仰け反り、吹き飛び可能）
public class SeqPermissionSettingDamage : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingDamage() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Of the eight checks, damage allows only win and lose. Attacks, all skills, body push and
		// front-line updates are refused.
		return new SeqPermissionSettingDamage();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（ダメージ：仰け反り、吹き飛び可能）落下無し
public class SeqPermissionSettingDamageKB : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingDamageKB() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// It gives the same eight answers as SeqPermissionSettingDamage, so the two classes differ
		// only by type.
		return new SeqPermissionSettingDamageKB();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（ダメージ：吹き飛び専用 落下無し）
public class SeqPermissionSettingDamageBlow : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingDamageBlow() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Blow refuses all eight checks. Win and lose are refused as well, which the plain damage
		// settings still allow.
		return new SeqPermissionSettingDamageBlow();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		// This false is one of the two answers that set blow apart from SeqPermissionSettingDamage
		// and SeqPermissionSettingDamageKB. The lose check below is the other.
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（拘束：汎用、移動不能・攻撃不能）
public class SeqPermissionSettingBound : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingBound() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Bound refuses every one of the eight checks, win and lose included.
		return new SeqPermissionSettingBound();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（ダウン）
public class SeqPermissionSettingDown : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingDown() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Down gives the same all-false answers as SeqPermissionSettingBound.
		return new SeqPermissionSettingDown();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（攻撃後硬直）
public class SeqPermissionSettingStand : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingStand() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Stand also refuses every check, win and lose included.
		return new SeqPermissionSettingStand();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（仮死状態パッシブスキル中）
public class SeqPermissionSettingDeath : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingDeath() 
	{
	}
	
	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Every check here returns false except the apparent-death passive.
		return new SeqPermissionSettingDeath();
	}
	
	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}
	
	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		// This is the only true answer for this check in the whole document. While this setting is
		// current, the apparent-death passive is the single sequence it reports as allowed.
		return true;
	}
	
	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}
	
	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}
	
	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}
	
	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（スタン中）
public class SeqPermissionSettingStun : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingStun() 
	{
	}
	
	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Stun gives the same answers as SeqPermissionSettingDamage: win and lose are allowed, and
		// everything else is refused.
		return new SeqPermissionSettingStun();
	}
	
	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}
	
	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}
	
	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}
	
	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}
	
	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}
	
	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（ストップ中）
public class SeqPermissionSettingStop : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingStop() 
	{
	}
	
	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Stop matches stun exactly: win and lose return true, and the other six return false.
		return new SeqPermissionSettingStop();
	}
	
	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}
	
	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}
	
	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}
	
	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}
	
	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}
	
	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（勝利状態）
public class SeqPermissionSettingWin : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingWin() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// The win setting refuses all eight checks.
		return new SeqPermissionSettingWin();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		// Even the win check returns false, so this setting does not report its own state as
		// allowed.
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}


/// シーケンス実行許可設定（勝利状態：奥側の場合）
public class SeqPermissionSettingWinFw : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingWinFw() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// It gives the same all-false answers as SeqPermissionSettingWin, so the two differ only
		// by type.
		return new SeqPermissionSettingWinFw();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（敗北状態）
public class SeqPermissionSettingLose : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingLose() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Like the win settings, lose refuses every check.
		return new SeqPermissionSettingLose();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		// The lose check is refused here too, so lose does not report its own state as allowed.
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（登場中）
public class SeqPermissionSettingStartIn : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingStartIn() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// StartIn refuses all eight checks.
		return new SeqPermissionSettingStartIn();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（退場中）
public class SeqPermissionSettingEndOut : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingEndOut() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// EndOut gives the same all-false answers as SeqPermissionSettingStartIn.
		return new SeqPermissionSettingEndOut();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（攻撃：汎用、スキル不可）
public class SeqPermissionSettingAttack : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingAttack() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// This setting allows active skills, win, lose and front-line updates. It refuses normal
		// attacks, both passive checks and body push.
		return new SeqPermissionSettingAttack();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		// A normal attack is refused here even though the class is named for attacking. Compare
		// SeqPermissionSettingWalk, which returns true.
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		// Active skills stay allowed, so an active skill is reported as permitted during this
		// setting.
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		// Front-line updates stay allowed, as they are while walking.
		return true;
	}
}


/// シーケンス実行許可設定（アクティブスキル）
public class SeqPermissionSettingActive : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingActive() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Active refuses every check except the front-line update.
		return new SeqPermissionSettingActive();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		// Another active skill is reported as not allowed while this setting is current.
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		// This front-line update is the one check active still allows.
		return true;
	}
}


/// シーケンス実行許可設定（パッシブ準備中）
public class SeqPermissionSettingPassive001 : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingPassive001() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// Passive001 gives the same eight answers as SeqPermissionSettingAttack: active skill,
		// win, lose and front-line update are allowed, and the rest are refused.
		return new SeqPermissionSettingPassive001();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		// Passive skills are refused while this setting is current, although active skills are
		// allowed.
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return true;
	}
}


/// シーケンス実行許可設定（パッシブ発動中）
public class SeqPermissionSettingPassive002 : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingPassive002() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// It returns the same answers as SeqPermissionSettingPassive001.
		return new SeqPermissionSettingPassive002();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return true;
	}
}


/// シーケンス実行許可設定（パッシブ待機中-1operation15）
public class SeqPermissionSettingPassive003 : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingPassive003() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// The answers are the same as Passive001 and Passive002.
		return new SeqPermissionSettingPassive003();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return true;
	}
}


/// シーケンス実行許可設定（パッシブ発動中-1operation15）
public class SeqPermissionSettingPassive004 : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingPassive004() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// The answers are again the same as the other Passive00x settings.
		return new SeqPermissionSettingPassive004();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return true;
	}
}


/// シーケンス実行許可設定（パッシブ発動中-1operation15）
public class SeqPermissionSettingPassive005 : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingPassive005() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// The five Passive00x classes give identical answers and differ only by type.
		return new SeqPermissionSettingPassive005();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return true;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return true;
	}
}


/// シーケンス実行許可設定（バックステップ）
public class SeqPermissionSettingBackStep : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingBackStep() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// BackStep refuses all eight checks.
		return new SeqPermissionSettingBackStep();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}

/// シーケンス実行許可設定（全て不可）
public class SeqPermissionSettingAllFalse : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingAllFalse() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// AllFalse refuses every check. BackStep, FrontStep, DemoAct and several other settings
		// here return the same answers.
		return new SeqPermissionSettingAllFalse();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}	


/// シーケンス実行許可設定（前ステップ）
public class SeqPermissionSettingFrontStep : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingFrontStep() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// FrontStep gives the same all-false answers as SeqPermissionSettingBackStep.
		return new SeqPermissionSettingFrontStep();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}


/// シーケンス実行許可設定（デモ演出）
public class SeqPermissionSettingDemoAct : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingDemoAct() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// DemoAct refuses all eight checks, win and lose included.
		return new SeqPermissionSettingDemoAct();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}


/// シーケンス実行許可設定（ストップ中：被ダメ可能）
public class SeqPermissionSettingStoneStop : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingStoneStop() 
	{
	}
	
	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// StoneStop returns the same answers as SeqPermissionSettingStop: win and lose are
		// allowed, and everything else is refused.
		return new SeqPermissionSettingStoneStop();
	}
	
	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}
	
	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}
	
	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}
	
	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return true;
	}
	
	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return true;
	}
	
	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		return false;
	}
}


/// シーケンス実行許可設定（パッシブ発動待機中）
public class SeqPermissionSettingBanPassive001 : SeqPermissionSetting
{
	///コンストラクタ
	public SeqPermissionSettingBanPassive001() 
	{
	}

	///ファクトリメソッド
	public static new SeqPermissionSetting Factory()
	{
		// BanPassive001 matches SeqPermissionSettingActive, so only the front-line update is
		// allowed.
		return new SeqPermissionSettingBanPassive001();
	}

	///通常攻撃に許可したシーケンスか
	public override bool IsExecutableAttack() 
	{
		return false;
	}

	///パッシブスキルに許可したシーケンスか
	public override bool IsExecutablePassiveSkill() 
	{
		return false;
	}

	///仮死状態パッシブスキルに許可したシーケンスか
	public override bool IsExecutableApparentDeathPassiveSkill()
	{
		return false;
	}

	///アクティブスキルに許可したシーケンスか
	public override bool IsExecutableActiveSkill() 
	{
		return false;
	}

	///勝利状態に許可したシーケンスか
	public override bool IsExecutableWin() 
	{
		return false;
	}

	///敗北状態に許可したシーケンスか
	public override bool IsExecutableLose() 
	{
		return false;
	}

	///重なり補正状態に許可したシーケンスか
	public override bool IsExecutableBodyPush() 
	{
		return false;
	}

	///前線位置更新に許可したシーケンスか
	public override bool IsExecutableUpdateFrontLine()
	{
		// This is the single true answer in this class.
		return true;
	}
}

/// バトルシーケンス スラ瞬間移動
public class BattleSeqSraTeleport : SeqBase
{
	/// <summary>
	/// Step index for Update's switch. 0 waits for the opening part, 1 waits for the teleport
	/// point, 2 waits for the end point, and 3 waits for the last part to end. At 4 or more Update
	/// does nothing.
	/// </summary>
	int rno;
	/// <summary>
	/// Animation progress at which the teleport fires, read from sequence float parameter 0 in
	/// Init.
	/// </summary>
	float wait_teleport_start;
	/// <summary>
	/// Progress at which step 2 ends: parameter 0 plus parameter 1.
	/// </summary>
	float wait_teleport_end;

	///コンストラクタ
	public BattleSeqSraTeleport(BattleCharacter player, SeqState seq_state, SeqType seq_type) : base(player, seq_state, seq_type)
	{
	}
	
	///ファクトリメソッド
	public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
	{
		// Each call builds a new instance. The fields get their values in Init, not here.
		return new BattleSeqSraTeleport(character, seq_state, seq_type);
	}

	///初期化
	public override void Init()
	{
		// Restart the multi-part animation at part 0, so each SetMultiAnimeProgressNextImmediate
		// call below moves one part on from the start.
		m_character.SetMultiAnimeProgressNo(0);
		wait_teleport_start = m_character.GetSequenceFloatParam(0);
		// The end point is measured from the start point, so parameter 1 is a span, not a
		// position. For example, parameters 0.3 and 0.4 make the teleport fire at progress 0.3 and
		// step 2 end at 0.7.
		wait_teleport_end = wait_teleport_start + m_character.GetSequenceFloatParam(1);
		rno = 0;
	}

	///終了
	public override void Exit()
	{
	}

	///更新
	public override void Update()
	{
		switch(rno){
		case 0:
			// In a boss battle the opening part is left on the first Update, without waiting for
			// it to end.
			if(m_character.IsCurrentAnimationEnd() || BattleSystemManager.GetInstance().IsBoss()){
				rno++;
				m_character.SetMultiAnimeProgressNextImmediate();
			}
			break;
		case 1:
			// In a boss battle there is no teleport. The character only turns toward its first
			// target and jumps straight to step 3, skipping step 2.
			if (BattleSystemManager.GetInstance().IsBoss()) {
				// GetTargetChara(0) may return null. The turn is then skipped, but the step still
				// changes to 3.
				BattleCharacter target = m_character.GetCurrentHitTargetParam().GetTargetChara(0);
				if(target != null){
					Vector3 dir = target.transform.position;
					dir.y = 0;
					// The look point is placed at height 0 rather than at the target's own height.
					m_character.transform.LookAt(new Vector3(dir.x, 0, dir.z));
				}
				rno = 3;
                m_character.SetMultiAnimeProgressNextImmediate();
			}else if(m_character.IsCurrentAnimationProgress(wait_teleport_start)){
				// rno advances even when there is no target. With a null target the sequence moves
				// on to step 2 without moving or creating effects.
				rno++;
				BattleCharacter target = m_character.GetCurrentHitTargetParam().GetTargetChara(0);
				if(target != null){
					// The in-effect is created before the move, so it is spawned while the
					// character is still at its old position.
					m_character.m_bullet_create_manager.CreateBullet("BT_SRA_TELEPORT_IN");
					Vector3 target_pos = target.transform.position;
					target_pos.y = 0;
					// Facing the target first makes local forward point from the old position
					// toward the target, which the Translate below relies on.
					m_character.transform.LookAt(new Vector3(target_pos.x, 0, target_pos.z));
					m_character.transform.position = target_pos;
					// Translate works in local space by default, so after snapping onto the target
					// the character steps 1 unit further along its approach. Coming from (0,0,0)
					// toward a target at (0,0,5), it ends at (0,0,6), on the target's far side.
					m_character.transform.Translate(Vector3.forward * 1f);
					// The second LookAt turns the character around to face the target from that
					// far side.
					m_character.transform.LookAt(new Vector3(target_pos.x, 0, target_pos.z));
					m_character.m_bullet_create_manager.CreateBullet("BT_SRA_TELEPORT_OUT");
					m_character.PlaySE("SE_SRA_TELEPO");
					// These steps run after the move, so the base position, the formation flag and
					// the opposing party's forefront are all updated with the new spot.
					m_character.SetBattleBasePos();
					m_character.FormationOutside = true;
					m_character.GetMyParty().VSParty.UpdateVSForeFrontNearTarget(m_character);
					// The target is given this character through SetProvokeCharacter. The
					// character's own attack target is refreshed last, once every position has
					// changed.
					target.SetProvokeCharacter(m_character);
					m_character.UpdateAttackTarget();
				}
			}
			break;
		case 2:
			// Step 2 waits, on the same part the teleport fired in, until progress reaches
			// wait_teleport_end, then advances to the next part.
			if(m_character.IsCurrentAnimationProgress(wait_teleport_end)){
				rno++;
                m_character.SetMultiAnimeProgressNextImmediate();
			}
			break;
		case 3:
			// Step 3 is reached from step 2 or from the boss path. It waits for the current part
			// to end, advances once more and leaves rno at 4, where Update does nothing.
			if (m_character.IsCurrentAnimationEnd()) {
				rno++;
                m_character.SetMultiAnimeProgressNextImmediate();
			}
			break;
		default:
			break;
		}
	}
}

/// バトルシーケンス スラパッシブ1
public class BattleSeqSruPassive001 : SeqBase
{
	/// <summary>
	/// Start point on the ground plane, saved in Init with y forced to 0. After landing it is
	/// handed to the back-step sequence as the destination.
	/// </summary>
	Vector3 start_pos = Vector3.zero;
	MotionSeq mot_seq = MotionSeq.STANDBY;
	/// <summary>
	/// Upward Speed at the jump start, from sequence float parameter 0.
	/// </summary>
	float jmp_speed;
	/// <summary>
	/// Speed removed per 30-per-second step during JUMP, from parameter 1.
	/// </summary>
	float dec_speed;
	/// <summary>
	/// Speed for the kick, from parameter 2.
	/// </summary>
	float kck_speed;
	/// <summary>
	/// Delay before the jump, set to 0.1 in Init and counted down by DeltaTime in STANDBY.
	/// </summary>
	float wait_timer;
	/// <summary>
	/// Forward drift per 30-per-second step during JUMP. Init does not set it, so on a new instance
	/// it stays 0 when there is no target or the target is 1.7 or closer.
	/// </summary>
	float front_speed;

	//運動手続き番号定数
	enum MotionSeq{
		/// <summary>
		/// Update moves through these phases in declaration order, from STANDBY to RETURN, one
		/// transition at a time.
		/// </summary>
		STANDBY = 0,	//待機
		JUMP,			//ジャンプ
		ROLLING,		//回転
		KICK,			//キック
		LANDING,		//着地
		RETURN,			//帰還
		NUM,
	}

	///コンストラクタ
	public BattleSeqSruPassive001(BattleCharacter player, SeqState seq_state, SeqType seq_type) : base(player, seq_state, seq_type)
	{
	}
	
	///ファクトリメソッド
	public static SeqBase Factory(BattleCharacter character, SeqState seq_state, SeqType seq_type)
	{
		// Each call builds a new instance. The fields are set up in Init.
		return new BattleSeqSruPassive001(character, seq_state, seq_type);
	}

	///初期化
	public override void Init()
	{
		// Restart the animation at part 0. The JUMP, ROLLING and KICK transitions each advance one
		// part from here.
		m_character.SetMultiAnimeProgressNo(0);
		mot_seq = MotionSeq.STANDBY;
		start_pos = m_character.transform.localPosition;
		start_pos.y = 0;
		jmp_speed = m_character.GetSequenceFloatParam(0);
		dec_speed = m_character.GetSequenceFloatParam(1);
		kck_speed = m_character.GetSequenceFloatParam(2);
		m_character.Gravity = 0;
		wait_timer = 0.1f;
	}

	///終了
	public override void Exit()
	{
		// Movement stops and the move direction is set back to the facing, so the kick or jump
		// direction does not carry over.
		m_character.Speed = 0;
		m_character.MoveFront = m_character.Front;
	}

	///更新
	public override void Update()
	{
		// add scales per-step amounts to a 30-per-second base: DeltaTime 1/30 gives 1 and 1/60
		// gives 0.5. The speed loss and forward drift per second therefore stay close across frame
		// rates.
		float add = 30.0f * BattleObjectManager.DeltaTime;
		switch(mot_seq){
		case MotionSeq.STANDBY:
			wait_timer -= BattleObjectManager.DeltaTime;
			if(wait_timer <= 0){
				BattleCharacter target = m_character.GetCurrentHitTargetParam().GetTargetChara(0);
				// The rise moves opposite GravityVec.
				m_character.MoveFront = -m_character.GravityVec;
				if(target != null){
					Vector3 dir = target.transform.position - m_character.transform.position;
					// A 1.7 gap is kept: only distance beyond it produces forward drift. The
					// distance is measured in 3D, height difference included.
					if(dir.magnitude > 1.7f){
						// For a target 5.7 away with jmp_speed 2, (5.7 - 1.7) * 0.5 / 2 = 1 per
						// step. Dividing by jmp_speed makes a faster jump drift less per step.
						front_speed = (dir.magnitude - 1.7f) * 0.5f / jmp_speed;
					}
				}
				m_character.Speed = jmp_speed;
				// Speed is set before JumpStart, so the jump begins at jmp_speed.
				m_character.JumpStart(true, false);
				mot_seq = MotionSeq.JUMP;
			}
			break;
		case MotionSeq.JUMP:
			// Translate moves along the character's local forward, separate from MoveFront, which
			// points against gravity during the rise.
			m_character.transform.Translate(Vector3.forward * (front_speed * add));
			m_character.Speed -= dec_speed * add;
			// At add 1, jmp_speed 2 and dec_speed 0.25 bring Speed to exactly 0 after 8 steps. It
			// drops below 0 on the 9th, which ends the rise, and it is then clamped to 0.
			if(m_character.Speed < 0){
                m_character.SetMultiAnimeProgressNextImmediate();
				m_character.Speed = 0;
				mot_seq = MotionSeq.ROLLING;
			}
			break;
		case MotionSeq.ROLLING:
			if(m_character.IsCurrentAnimationEnd()){
                m_character.SetMultiAnimeProgressNextImmediate();
				// The kick direction is the sum of GravityVec and Front, combining the gravity
				// direction with the facing. It is not normalized here.
				m_character.MoveFront = m_character.GravityVec + m_character.Front;
				m_character.Speed = kck_speed;
				mot_seq = MotionSeq.KICK;
				// Target detection is turned off when the kick starts.
				m_character.AtTargetEnable = false;
			}
			break;
		case MotionSeq.KICK:
			// KICK ends only when GroundHit is set; there is no timer on this phase.
			if(m_character.GroundHit){
                m_character.SetMultiAnimeProgressNextImmediate();
				m_character.MoveFront = m_character.Front;
				m_character.Speed = 0;
				mot_seq = MotionSeq.LANDING;
			}
			break;
		case MotionSeq.LANDING:
			if(m_character.IsCurrentAnimationEnd()){
				bool enemyParty_is_clear = false;
				BattleParty enemyParty = m_character.GetEnemyParty();
				// A null enemy party counts as not wiped out, so in that case the back step is
				// taken.
				if(enemyParty != null){
					enemyParty_is_clear = enemyParty.IsWipeOut();
				}
				if(enemyParty_is_clear){
					// If the enemy party is wiped out, the character plays the next animation part
					// in place instead of stepping back.
					m_character.SetMultiAnimeProgressNextImmediate();
				}else{
					// Otherwise the back step runs from the current localPosition to the saved
					// start_pos, using sequence float parameter 3.
					m_character.ChangeSequenceBackStep(m_character.transform.localPosition, start_pos, m_character.GetSequenceFloatParam(3));
				}
				// Both branches move to RETURN, where Update does nothing, so the landing outcome
				// is decided once per Init.
				mot_seq = MotionSeq.RETURN;
			}
			break;
		case MotionSeq.RETURN:
			break;
		default:
			break;
		}
	}

}

}
		}
	}
}
