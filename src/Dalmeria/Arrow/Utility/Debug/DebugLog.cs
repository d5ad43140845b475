/*
 * Routes messages tagged with a channel to the Unity console according to severity. Log, Print,
 * Common, System and Asset pass their channel to Output. Output prefixes the message with the
 * channel name and chooses the Unity call by level. INFO is dropped there, so only warnings and
 * errors reach the console. The other channel helpers and ReleaseLog have empty bodies, so calls
 * to them print nothing.
 */
using System.Diagnostics;

namespace Dalmeria.Arrow.Utility.Debug
{
  public static class DebugLog
  {
    /// <summary>
    /// Output writes the member name, not its number, into the message prefix. NUM comes after the
    /// last channel.
    /// </summary>
    public enum UserID
    {
      COMMON = 0,
      SYSTEM,
      ASSET,

      USE1081,
      USE1227,
      USE1264,
      USE1395,

      USE9523,
      USE9528,
      USE9529,
      USE9538,
      USE9539,

      BATTLECALC,

      USE_LOG_BATTLE_CAMERA,

      NUM
    }

    /// <summary>
    /// Output handles INFO, WARNING and ERROR explicitly; NUM and any out-of-range cast value fall
    /// to its default branch.
    /// </summary>
    public enum Level
    {
      INFO = 0,
      WARNING,
      ERROR,
      NUM
    }



    /// <summary>
    /// General message on the COMMON channel.
    /// </summary>
    public static void Log(string msg, Level level=Level.INFO)
    {
      // With the default INFO level this prints nothing, because Output skips INFO.
      Output(msg, UserID.COMMON, level);
    }

    /// <summary>
    /// Same as Log.
    /// </summary>
    public static void Print(string msg, Level level=Level.INFO)
    {
      // Same effect as Log and Common; all three use the COMMON channel.
      Output(msg, UserID.COMMON, level);
    }



    //========================================
    //Common
    //========================================
    public static void Common(string msg, Level level=Level.INFO )
    {
      Output(msg, UserID.COMMON, level);
    }



    //========================================
    //System
    //========================================
    public static void System(string msg, Level level=Level.INFO)
    {
      // Pass WARNING or ERROR to see output, since the INFO default is not printed.
      Output(msg, UserID.SYSTEM, level);
    }



    //========================================
    //Asset
    //========================================
    public static void Asset(string msg, Level level=Level.INFO )
    {
      Output(msg, UserID.ASSET, level);
    }

    

    //========================================
    //BattleCalc
    //========================================
    public static void BattleCalc(string msg, Level level=Level.WARNING)
    {
    }



    //========================================
    //Use1081
    //========================================
    public static void Use1081(string msg, Level level=Level.INFO)
    {
    }



    //========================================
    //Use1227
    //========================================
    public static void Use1227(string msg, Level level=Level.INFO)
    {
    }



    //========================================
    //Use1264
    //========================================
    public static void Use1264(string msg, Level level=Level.INFO)
    {
    }




    //========================================
    //Use1395
    //========================================
    public static void Use1395(string msg, Level level=Level.INFO)
    {
    }



    //========================================
    //Use9523
    //========================================
    public static void Use9523(string msg, Level level=Level.INFO)
    {
    }


    //========================================
    //Use9528
    //========================================
    public static void Use9528(string msg, Level level=Level.INFO)
    {
    }



    //========================================
    //Use9529
    //========================================
    public static void Use9529(string msg, Level level=Level.INFO)
    {
    }



    //========================================
    //Use9538
    //========================================
    public static void Use9538(string msg, Level level=Level.INFO)
    { 
    }



    //========================================
    //Use9539
    //========================================
    public static void Use9539(string msg, Level level=Level.INFO)
    {
    }



    //========================================
    //BattleCamera
    //========================================
    public static void BattleCamera(string msg, Level level=Level.WARNING)
    {
    }



    //========================================
    //本体
    //========================================
    public static void Output(string msg, UserID user_id, Level level=Level.INFO)
    { 
      // Concatenating an enum uses its name, so SYSTEM with msg "ready" gives "[SYSTEM]ready".
      string log = "[" + user_id + "]" + msg;

      switch (level )
      {
        // INFO messages are built but never written anywhere.
        case Level.INFO:
          break;
        case Level.WARNING:
          // WARNING and ERROR map one-to-one onto Unity's warning and error console calls.
          UnityEngine.Debug.LogWarning(log);
          break;
        case Level.ERROR:
          UnityEngine.Debug.LogError(log);
          break;
        // Any other level is forced to an error with the level prepended, so NUM on ASSET gives
        // "[NUM][ASSET]msg"; a number with no enum name is printed as its digits.
        default:
          //強制ERROR
          UnityEngine.Debug.LogError("[" + level + "]" + log);
          break;
      }
    }



    /// <summary>
    /// Takes a message but writes nothing and has no channel or level.
    /// </summary>
    public static void ReleaseLog(string msg)
    {
    }
  }


}
