// Stand-in for UnityEngine.Application, RuntimePlatform and SystemLanguage: level loading through
// the player loop's scene table (StandIn.Scenes), a settable persistentDataPath, the platform.
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum SystemLanguage { Chinese = 6, English = 10 }

    public static class Application
    {
        static string dataPath_ = Path.Combine(Path.GetTempPath(), "standin-persistent");
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath_); return dataPath_; }
            set { dataPath_ = value; }
        }
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static SystemLanguage systemLanguage { get; set; } =
            CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == "zh" ? SystemLanguage.Chinese : SystemLanguage.English;
        public static string loadedLevelName { get; internal set; } = "";

        // the level is built at the end of this frame (at the start of the next one if called between frames)
        public static void LoadLevel(string name) { StandIn.RequestLoad(name, false, false); }
        // the level is built on the next frame; then the operation isDone
        public static AsyncOperation LoadLevelAsync(string name) { return StandIn.RequestLoad(name, true, false); }
        public static AsyncOperation LoadLevelAdditiveAsync(string name) { return StandIn.RequestLoad(name, true, true); }
        public static void Quit() { StandIn.Quit(); }
    }
}
