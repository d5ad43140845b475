/*
 * Loads adventure scenario data from JSON text assets held in asset bundles and answers lookups by
 * stage, timing and party characters. AdventureScenarioShelf.Init reads a scenario index and a
 * shared reply scenario from the resident bundle; Find then pulls a per-stage scenario file from a
 * downloadable bundle, yielding null while it waits and finally the matching scenario.
 * AdventureScenarioIndex keeps one AdventureScenarioInfo per stage, and AdventureSituation
 * converts a timing plus a key flag to and from short codes such as "A1", which is how index
 * entries and scenario files are matched. Init must run before most lookups: only IsReady,
 * ScenarioCount, HasScenario and HasKeyScenario check for a missing index.
 */
using Boomlagoon.JSON;
using Dalmeria.Arrow.Utility.Asset;
using Dalmeria.Arrow.Utility.Residence;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;

// 詳細情報  シナリオ
/*
* シナリオ進行用のクラス
*/
public class AdventureScenarioShelf
{
    /// <summary>
    /// Parsed in Init and null until then, which is exactly what IsReady reports.
    /// </summary>
    private AdventureScenarioIndex m_index = null;  // シナリオインデクスのクラス
    /// <summary>
    /// First scenario of the shared reply file; GetCommonReplyChara and GetCommonReply read its
    /// pages directly, so both need Init to have run.
    /// </summary>
    private AdventureScenario m_common_reply_scenario = null;

    /// <summary>
    /// Private so instances come only from Instantiate; the result stays empty until Init is
    /// called.
    /// </summary>
    private AdventureScenarioShelf() {}

    public static AdventureScenarioShelf Instantiate() {
        return new AdventureScenarioShelf();
    }

    public bool IsReady {
        get{ return m_index != null; }
    }
    
    /// <summary>
    /// loadResident reads the resident bundle without waiting for a download, so that bundle must
    /// already be loaded when Init runs.
    /// </summary>
    public void Init() {
        // Indexシナリオ読み込み
        TextAsset index_text = loadResident( "ScenarioIndex" );
        JSONObject index_json = JSONObject.Parse(index_text.text);
        m_index = AdventureScenarioIndex.Parse(index_json);

        // 共通リプライ読み込み
        TextAsset scenario_text = loadResident( "ADV_Reply" );
        JSONObject scenario_json = JSONObject.Parse( scenario_text.text );
        List<AdventureScenario> scenario_list = AdventureScenario.Parse( scenario_json );

        // Only the first scenario in the reply file is kept; any further scenarios in it are
        // ignored.
        m_common_reply_scenario = scenario_list[0];
    }

    public int ScenarioCount {
        get {
            // Returns 0 before Init instead of touching the null index.
            return (m_index != null) ? m_index.ScenarioCount : 0;
        }
    }

    /// <summary>
    /// Positional access into the index, in file order; no null check, so this needs Init first.
    /// </summary>
    public AdventureScenarioInfo this[int i] {
        get {
            return m_index[i];
        }
    }

    // 詳細情報  シナリオ  指定したステージの指定した地点のシナリオを探す
    public IEnumerable Find( string stage_id, AdventureSituation.TimingType timing, List<int> characters = null ) {
        // An unknown stage yields a default info struct whose FileName is null, so the iteration
        // ends without producing a scenario.
        AdventureScenarioInfo info = m_index[stage_id];
        string scenario_name = info.FileName;
        if (scenario_name == null) {
            yield break;
        }

        // Decides between the key and non-key variant of this timing; with null characters this is
        // false, so the non-key variant is searched.
        bool is_key = m_index.IsEnableKeyScenario( stage_id, timing, characters );

        TextAsset scenario_text = null;
        // load yields null until the download finishes and then the asset itself; nulls are
        // forwarded so the caller keeps waiting, and the non-null item is kept.
        foreach (TextAsset text in load( scenario_name )) {
            if (text == null) yield return null;
            else scenario_text = text;
        }
        if (scenario_text == null) yield break;
        List<AdventureScenario> scenario_list = AdventureScenario.Parse( JSONObject.Parse(scenario_text.text) );
        // Matches by situation code rather than by struct equality. Example: timing STAGE_START
        // with is_key true gives "A1", so only a scenario whose Situation was parsed from "A1" is
        // returned; none matching yields null.
        yield return scenario_list.FirstOrDefault( scenario => scenario.Situation.Timing == timing && AdventureSituation.ToString( scenario.Situation ) == AdventureSituation.ToString( new AdventureSituation( timing, is_key ) ) );
    }

    // 詳細情報  シナリオ  指定したステージの指定した地点のシナリオを探す
    public IEnumerable Find( string stage_id, AdventureSituation situation ) {
        AdventureScenarioInfo info = m_index[stage_id];
        string scenario_name = info.FileName;
        if (scenario_name == null) {
            yield break;
        }

        TextAsset scenario_text = null;
        foreach (TextAsset text in load( scenario_name )) {
            if (text == null) yield return null;
            else scenario_text = text;
        }
        if (scenario_text == null) yield break;
        List<AdventureScenario> scenario_list = AdventureScenario.Parse( JSONObject.Parse(scenario_text.text) );
        yield return scenario_list.First( scenario => scenario.Situation.Equals( situation ) );
    }

    // 指定したステージIDのシナリオを取得
    public AdventureScenarioInfo GetInfo( string stage_id ) {
        return m_index.Find( stage_id );
    }

    // 詳細情報  シナリオ　指定したステージにシナリオがあるか
    public bool HasScenario( string stage_id ) {
        if (m_index == null) {
            return false;
        }
        return m_index.HasScenario(stage_id);
    }

    /// <summary>
    /// True only when the stage's index entry lists the situation code chosen from the timing and
    /// whether the given characters unlock the key variant.
    /// </summary>
    public bool HasScenario( string stage_id, AdventureSituation.TimingType timing, List<int> charas = null ) {
        if (m_index == null) {
            return false;
        }
        return m_index.HasScenario( stage_id, timing, charas );
    }

    public bool HasKeyScenario( string stage_id ) {
        if (m_index == null) {
            return false;
        }
        return m_index.HasKeyScenario(stage_id);
    }

    /// <summary>
    /// No index null check here, so this must not be called before Init.
    /// </summary>
    public bool IsEnableKeyScenario( string stage_id, AdventureSituation.TimingType timing, List<int> charas ) {
        return m_index.IsEnableKeyScenario( stage_id, timing, charas );
    }

    public List<int> GetKeyCharacters( string stage_id ) {
        return m_index.GetKeyCharacters( stage_id );
    }

    // キャラIDから「メインキャラ + ランダムクォート」の台詞リストの先頭を取得
    public string GetCommonReplyChara( int chara_id ) {
        // Each character takes four pages in the reply scenario. Example: chara_id 2 gives index
        // 7; with 8 pages it returns page 7's speaker, with 7 pages it falls back to page 0's
        // speaker.
        int id = chara_id * 4 - 1; // ページIDは1から始まっていることに注意
        return (id < m_common_reply_scenario.PageCount) ? m_common_reply_scenario[id].Speaker : m_common_reply_scenario[0].Speaker;
    }

    // 台詞リストのキャラIDと台詞IDから台詞を取得
    public AdventureScenario.Page GetCommonReply( string chara_id, string reply_id ) {
        for (int i = 0; i < m_common_reply_scenario.PageCount; i++) {
            AdventureScenario.Page page = m_common_reply_scenario[i];
            if (page.Speaker.StartsWith( chara_id, StringComparison.OrdinalIgnoreCase ) && (page.ID == int.Parse( reply_id ))) {
                return page;
            }
        }
        return m_common_reply_scenario[0];
    }

    /// <summary>
    /// Synchronous load with no download check; callers rely on the resident bundle already being
    /// present.
    /// </summary>
    private static TextAsset loadResident( string name ) {
        AssetBundle bundle = AssetCacheManager.GetAssetBundle( RESIDENT_ASSET_BUNDLE_NAME );
        return (TextAsset)bundle.Load( name, typeof( TextAsset ) );
    }

    /// <summary>
    /// True only when the cache manager is ready and the resident bundle's download status is DONE.
    /// </summary>
    private static bool isResidentAssetReady() {
        if (!AssetCacheManager.IsReady()) return false;
        if (AssetCacheManager.GetAssetBundleDLStatus( RESIDENT_ASSET_BUNDLE_NAME ) != AssetCacheManager.DLStatus.DONE) return false;
        return true;
    }

    /// <summary>
    /// The first loop re-issues the load request on every step while the status is still NONE; the
    /// second waits until DONE. If the status never reaches DONE, the iteration never finishes. The
    /// asset is yielded once at the end.
    /// </summary>
    private static IEnumerable load( string name ) {
        while (AssetCacheManager.GetAssetBundleDLStatus( ASSET_BUNDLE_NAME ) == AssetCacheManager.DLStatus.NONE) {
            AssetCacheManager.RequestLoad( AssetCacheManager.GroupID.NONE, ASSET_BUNDLE_NAME, string.Empty, false, true );
            yield return null;
        }
        while (AssetCacheManager.GetAssetBundleDLStatus( ASSET_BUNDLE_NAME ) != AssetCacheManager.DLStatus.DONE) yield return null;
        // Assetの取り出し
        AssetBundle bundle = AssetCacheManager.GetAssetBundle( ASSET_BUNDLE_NAME );
        TextAsset ret = (TextAsset)bundle.Load( name, typeof( TextAsset ) );
        yield return ret;
    }
    /// <summary>
    /// Per-stage scenario files come from the first bundle; the index and the shared replies come
    /// from the resident one.
    /// </summary>
    const string ASSET_BUNDLE_NAME = "Adventure/Scenario";
    const string RESOURCE_PATH = "Assets/Data/Adventure/Scenario/";
    const string RESIDENT_ASSET_BUNDLE_NAME = "Adventure/ScenarioResident";
    const string RESIDENT_RESOURCE_PATH = "Assets/Data/Adventure/ScenarioResident/";

    const string PATH_BASE = "Adventure/Scenario/";
}

/*
* シナリオ冒頭部分の情報クラス
*/
public struct AdventureScenarioInfo
{
    /// <summary>
    /// Key character IDs are stored as the strings read from JSON and converted to int only when
    /// queried.
    /// </summary>
    private List<string> m_key_characters;
    private List<string> m_situations;
    private List<string> m_images;
    private List<string> m_effect;
    private List<string> m_voice_bank;

    /// <summary>
    /// Every list is created before reading, so an absent JSON key leaves an empty list instead of
    /// null; StageID and FileName become null when absent. A default struct, as returned on failed
    /// lookups, has null lists instead.
    /// </summary>
    public static AdventureScenarioInfo Parse( JSONObject json ) {
        AdventureScenarioInfo ret = new AdventureScenarioInfo();

        ret.m_key_characters = new List<string>();
        ret.m_situations = new List<string>();
        ret.m_images = new List<string>();
        ret.m_effect = new List<string>();
        ret.m_voice_bank = new List<string>();

        ret.StageID = getStringJson( json, "Stage_ID" );

        if (json.ContainsKey( "Key_ID" )) {
            foreach (JSONValue value in json["Key_ID"].Array) {
                ret.m_key_characters.Add( value.Str );
            }
        }

        if (json.ContainsKey( "Image_ID" )) {
            foreach (JSONValue value in json["Image_ID"].Array) {
                ret.m_images.Add( value.Str );
            }
        }

        if (json.ContainsKey( "Effect_ID" )) {
            foreach (JSONValue value in json["Effect_ID"].Array) {
                ret.m_effect.Add( value.Str );
            }
        }

        if (json.ContainsKey( "Situation" )) {
            foreach (JSONValue value in json["Situation"].Array) {
                ret.m_situations.Add( value.Str );
            }
        }

        if (json.ContainsKey( "VoiceBank" )) {
            foreach (JSONValue value in json["VoiceBank"].Array) {
                ret.m_voice_bank.Add( value.Str );
            }
        }

        ret.FileName = getStringJson( json, "FileName" );

        return ret;
    }

    public string StageID {
        get; private set;
    }

    public int GetKeyCharacter( int i ) {
        // int.Parse throws on a non-numeric entry, whereas AdventureScenarioIndex.GetKeyCharacters
        // skips such entries.
        return int.Parse( m_key_characters[i] );
    }

    public int GetKeyCharacterCount() {
        // The null check covers a default struct that never went through Parse.
        return (m_key_characters != null) ? m_key_characters.Count() : 0;
    }

    public string FileName {
        get; private set;
    }

    public List<string> KeyCharacters {
        get { return m_key_characters; }
        private set { m_key_characters = value; }
    }

    public List<string> Situations {
        get { return m_situations; }
        private set { m_situations = value; }
    }

    public List<string> Images {
        get { return m_images; }
        private set { m_images = value; }
    }

    public List<string> Effect {
        get { return m_effect; }
        private set { m_effect = value; }
    }

    public List<string> VoiceBank {
        get { return m_voice_bank; }
        private set { m_voice_bank = value; }
    }

    /// <summary>
    /// Absent keys give null, which lookups treat as "no scenario file".
    /// </summary>
    private static string getStringJson( JSONObject json, string key ) {
        return json.ContainsKey( key ) ? json[key].Str : null;
    }
}

// シナリオIndex用のクラス
public class AdventureScenarioIndex
{
    /// <summary>
    /// One entry per "Index" record in file order; when stage IDs repeat, lookups using
    /// FirstOrDefault see only the first.
    /// </summary>
    private List<AdventureScenarioInfo> m_infos;

    public AdventureScenarioIndex() {}

    public int ScenarioCount {
        get { return m_infos.Count; }
    }

    public AdventureScenarioInfo this[int i] {
        get { return m_infos[i]; }
    }

    // シナリオを持っているか？
    public bool HasScenario( string stage_id ) {
        return m_infos.Exists( info => info.StageID == stage_id );
    }

    // シナリオを持っているか？
    public bool HasScenario( string stage_id, AdventureSituation.TimingType timing, List<int> charas = null ) {
        // A missing stage gives the default struct, whose null FileName makes this return false
        // before Situations (also null) is touched.
        AdventureScenarioInfo info = m_infos.FirstOrDefault( info_ => info_.StageID == stage_id );
        if (string.IsNullOrEmpty( info.FileName )) {
            return false;
        }
        bool is_key = IsEnableKeyScenario( stage_id, timing, charas );
        AdventureSituation situation = new AdventureSituation( timing, is_key );
        return info.Situations.Contains( AdventureSituation.ToString( situation ) );
    }

    // キーシナリオを持っているか？ 仕様変更により再生不可でも持っていれば別シナリオを流す
    public bool HasKeyScenario( string stage_id ) {
        // A key scenario exists when the stage's entry lists at least one key character, whether
        // or not the current party can play it.
        return m_infos.Exists( info => info.StageID == stage_id && info.KeyCharacters.Count != 0 );
    }

    // キーシナリオが再生可能か？
    public bool IsEnableKeyScenario(string stage_id, AdventureSituation.TimingType timing, List<int> charas) {
        // No party means no key scenario, which selects the non-key variant in callers.
        if(charas == null) {
            return false;
        }
        AdventureScenarioInfo info = m_infos.FirstOrDefault( info_ => info_.StageID == stage_id );
        if (string.IsNullOrEmpty( info.FileName )) {
            return false;
        }
        for(int i = 0; i < info.GetKeyCharacterCount(); i++)    {
            // Party IDs are reduced modulo 1000 before comparison. Example: character 12005
            // becomes 5 and matches a key entry "5".
            if(charas.Select( x => x % 1000 ).Contains( info.GetKeyCharacter( i ) )) {
                return true;
            }
        }
        return false;
    }

    // 本来キーシナリオが再生できるキャラのリストを
    public List<int> GetKeyCharacters( string stage_id ) {
        List<int> ret = new List<int>();
        AdventureScenarioInfo info = m_infos.FirstOrDefault( info_ => info_.StageID == stage_id );
        // Guards the default struct returned for an unknown stage; the result is then an empty
        // list.
        if (info.KeyCharacters == null) {
            return ret;
        }
        foreach(string chara in info.KeyCharacters) {
            int chara_id;
            // Entries that are not integers are skipped rather than failing the whole list.
            if (!int.TryParse( chara, out chara_id )) {
                continue;
            }
            ret.Add( chara_id );
        }
        return ret;
    }

    // 指定したステージIDのシナリオを持っていれば返す
    public AdventureScenarioInfo Find( string stage_id ) {
        return m_infos.FirstOrDefault( info => info.StageID == stage_id );
    }

    public AdventureScenarioInfo this[string stage_id] {
        get {
            return Find( stage_id );
        }
    }

    /// <summary>
    /// Each element of the "Index" array is read as an object and parsed into one
    /// AdventureScenarioInfo, keeping file order.
    /// </summary>
    public static AdventureScenarioIndex Parse(JSONObject json) {
        AdventureScenarioIndex ret = new AdventureScenarioIndex();

        ret.m_infos = new List<AdventureScenarioInfo>();
        foreach (JSONValue value in json["Index"].Array) {
            ret.m_infos.Add( AdventureScenarioInfo.Parse( value.Obj ) );
        }

        return ret;
    }
}

// 詳細情報  シナリオ  状況
public struct AdventureSituation
{
    /// <summary>
    /// Chaining to this() zero-initialises the struct so the auto-properties can be assigned inside
    /// the constructor.
    /// </summary>
    public AdventureSituation( TimingType type, bool is_key ) : this() {
        Timing = type;
        IsKey = is_key;
    }

    /// <summary>
    /// Compares timing and key flag; this is an overload, not an override of object.Equals, so it
    /// runs only when called with an AdventureSituation argument.
    /// </summary>
    public bool Equals( AdventureSituation tgt ) {
        if (Timing != tgt.Timing) {
            return false;
        }
        if (IsKey != tgt.IsKey) {
            return false;
        }
        return true;
    }

    // 詳細情報  シナリオ  状況の種類
    public enum TimingType
    {
        INVALID = 0, // 不正
        CHAPTER_START, // チャプター開始
        STAGE_ENTER, // ステージ準備画面突入時
        STAGE_START, // ステージ開始時
        SECOND_WAVE_END, // 第二波終了
        THIRD_WAVE_START, // 第三波開始時
        STAGE_CLEARED, // ステージクリア
        STAGE_RESULT, // リザルト
        CHAPTER_END, // チャプター終了
    }

    /// <summary>
    /// Codes ending in "1" are key variants and codes ending in "2" are not; "S" and "E" are never
    /// key. Example: "B2" gives SECOND_WAVE_END, non-key. Unknown text gives INVALID, non-key.
    /// </summary>
    public static AdventureSituation Parse( string str ) {
        switch (str) {
            case "S":
                return new AdventureSituation( TimingType.CHAPTER_START, false );

            case "T1":
                return new AdventureSituation( TimingType.STAGE_ENTER, true );

            case "T2":
                return new AdventureSituation( TimingType.STAGE_ENTER, false );

            case "A1":
                return new AdventureSituation( TimingType.STAGE_START, true );

            case "A2":
                return new AdventureSituation( TimingType.STAGE_START, false );

            case "B1":
                return new AdventureSituation( TimingType.SECOND_WAVE_END, true );

            case "B2":
                return new AdventureSituation( TimingType.SECOND_WAVE_END, false );

            case "C1":
                return new AdventureSituation( TimingType.THIRD_WAVE_START, true );

            case "C2":
                return new AdventureSituation( TimingType.THIRD_WAVE_START, false );

            case "D1":
                return new AdventureSituation( TimingType.STAGE_CLEARED, true );

            case "D2":
                return new AdventureSituation( TimingType.STAGE_CLEARED, false );

            case "R1":
                return new AdventureSituation( TimingType.STAGE_RESULT, true );

            case "R2":
                return new AdventureSituation( TimingType.STAGE_RESULT, false );

            case "E":
                return new AdventureSituation( TimingType.CHAPTER_END, false );
        }
        return new AdventureSituation( AdventureSituation.TimingType.INVALID, false );
    }

    /// <summary>
    /// Inverse of Parse. CHAPTER_START and CHAPTER_END ignore IsKey, so a key situation at those
    /// timings becomes "S" or "E" and parses back as non-key; INVALID gives an empty string.
    /// </summary>
    public static string ToString( AdventureSituation situation ) {
        switch (situation.Timing) {
            case TimingType.CHAPTER_START:
                return "S";

            case TimingType.STAGE_ENTER:
                if (situation.IsKey) return "T1";
                else return "T2";

            case TimingType.STAGE_START:
                if (situation.IsKey) return "A1";
                else return "A2";

            case TimingType.SECOND_WAVE_END:
                if (situation.IsKey) return "B1";
                else return "B2";

            case TimingType.THIRD_WAVE_START:
                if (situation.IsKey) return "C1";
                else return "C2";

            case TimingType.STAGE_CLEARED:
                if (situation.IsKey) return "D1";
                else return "D2";

            case TimingType.STAGE_RESULT:
                if (situation.IsKey) return "R1";
                else return "R2";

            case TimingType.CHAPTER_END:
                return "E";
        }
        return string.Empty;
    }

    public TimingType Timing {
        get; set;
    }

    public bool IsKey {
        get; set;
    }
}

// 詳細情報    シナリオ
public class AdventureScenario
{
    /// <summary>
    /// Pages and key characters start empty so Parse can add to them directly.
    /// </summary>
    public AdventureScenario() {
        m_pages = new List<Page>();
        m_key_characters = new Dictionary<int, bool>();
    }

    // !配列が空のときnull
    public static List<AdventureScenario> Parse( JSONObject json ) {
        if (!IsEmptyObject( json )) {
            List<AdventureScenario> scenario_list = new List<AdventureScenario>();

            foreach (JSONValue value in json["Scenario"].Array) {
                JSONObject scenario_json = value.Obj;

                AdventureScenario scenario = new AdventureScenario();
                scenario.m_stage_id = scenario_json["Stage_ID"].Str;
                scenario.m_situation = AdventureSituation.Parse( scenario_json["Situation"].Str );

                foreach (JSONValue id_value in scenario_json["Key_ID"].Array) {
                    scenario.m_key_characters.Add( int.Parse( id_value.Str ), true );
                }

                foreach (JSONValue page_value in scenario_json["Pages"].Array) {
                    scenario.m_pages.Add( Page.Parse( page_value.Obj ) );
                }

                scenario_list.Add( scenario );
            }

            return scenario_list;
        }

        return null;
    }
    private string m_stage_id;
    private AdventureSituation m_situation;
    /// <summary>
    /// Used as a set of key character IDs; the stored value is always true.
    /// </summary>
    private Dictionary<int, bool> m_key_characters; // 1キャラクター
    private List<string> m_image_paths; // 2_画像一覧
    private List<Page> m_pages;

    public string StageID {
        get { return m_stage_id; }
    }

    public bool IsKey {
        get { return m_situation.IsKey; }
    }

    public AdventureSituation Situation {
        get { return m_situation; }
    }

    /// <summary>
    /// Indexes by list position, not by Page.ID, so position 0 is the first page in the file.
    /// </summary>
    public Page this[int id] {
        get { return m_pages[id]; }
    }

    public int PageCount {
        get { return m_pages.Count; }
    }

    /// <summary>
    /// Non-key scenarios are always playable; key ones need a character whose ID equals a key ID
    /// exactly, without the modulo 1000 used by the index.
    /// </summary>
    public bool IsPlayable( List<int> charas ) {
        if (!IsKey) {
            return true;
        }
        foreach (KeyValuePair<int, bool> pair in m_key_characters) {
            if (charas.Contains( pair.Key )) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// An object counts as empty when enumerating it yields no element, an array when its length is
    /// 0; any other value type is treated as not empty.
    /// </summary>
    private static bool IsEmptyObject( JSONValue value ) {
        if (value.Type == JSONValueType.Object) {
            JSONObject obj = value.Obj;
            return 0 == obj.Take( 1 ).Count();
        } else if (value.Type == JSONValueType.Array) {
            JSONArray obj = value.Array;
            return 0 == obj.Length;
        }
        return false;
    }

    // 詳細情報  シナリオ  テキスト
    [StructLayout( LayoutKind.Sequential, Size = 1 )]
    public struct Page
    {
        /// <summary>
        /// Missing fields become 0 for ID, null for strings and empty arrays for Effect and Action.
        /// Text comes from the field named after the current language, or "JP" when that field is
        /// absent.
        /// </summary>
        public static Page Parse( JSONObject json ) {
            Page page = new Page();
            page.ID = getIntJson( json, "ID" );
            page.Speaker = getStringJson( json, "Name_ID" );
            page.LeftChara = getStringJson( json, "Left_ID" );
            page.RightChara = getStringJson( json, "Right_ID" );
            page.Background = getStringJson( json, "Background_ID" );
            page.DisplayName = getStringJson( json, "Display_Name" );
            string lang = LocalizeInfo.GetLanguage().ToString();
            page.Text = getStringJson( json, json.ContainsKey( lang ) ? lang : "JP" );
            page.Effect = getStringArrayJson( json, "Effect_ID" );
            page.Action = getStringArrayJson( json, "Action_ID" );
            // Colons are stripped from each action in place, which is possible because
            // getStringArrayJson returns a fresh array. Example: "a:b" becomes "ab".
            for (int i = 0; i < page.Action.Count(); i++) {
                page.Action[i] = page.Action[i].Replace( ":", string.Empty );
            }
            page.Voice = getStringJson( json, "Voice_ID" );
            return page;
        }

        private static int getIntJson( JSONObject json, string key ) {
            // The cast truncates toward zero, so 3.7 becomes 3; a missing key gives 0.
            return json.ContainsKey( key ) ? (int)json[key].Number : 0;
        }

        private static string getStringJson( JSONObject json, string key ) {
            return json.ContainsKey( key ) ? json[key].Str : null;
        }

        /// <summary>
        /// Returns an empty array rather than null for a missing key, so Parse can loop over Action
        /// without a null check.
        /// </summary>
        private static string[] getStringArrayJson( JSONObject json, string key ) {
            if (!json.ContainsKey( key )) {
                return new string[0];
            }
            JSONArray array = json[key].Array;
            string[] ret = new string[array.Length];
            for (int i = 0; i < array.Length; i++) {
                ret[i] = array[i].Str;
            }
            return ret;
        }

        public int ID {
            get; private set;
        }

        public string Speaker {
            get; private set;
        }

        public string LeftChara {
            get; private set;
        }

        public string RightChara {
            get; private set;
        }

        public string[] Effect {
            get; private set;
        }

        public string Voice {
            get; private set;
        }

        public string[] Action {
            get; private set;
        }

        public string Background {
            get; private set;
        }

        public string DisplayName {
            get; private set;
        }

        public string Text {
            get; private set;
        }
    }
}
