/*
 * The socket layer's log: passes everything to the engine log.
 */
namespace Melvolin
{
    public static class WitDebug
    {
        public static void Log(object sMsg)
        {
            UnityEngine.Debug.Log(sMsg);
        }
    }
}
