using RALNOFEN.Audio;

namespace ACT
{
    // An audio stream of the ACT library and the name of the file it stands for ("<number>-<word>")
    public struct RALNOFENStreamInfo
    {
        public IBGCStream stream;
        public string filename;
    }
}
