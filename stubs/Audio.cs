// Plain stand-in for Microsoft.Xna.Framework.Audio (XNA 3.1): reads no file; a cue played is printed.
using System;

namespace Microsoft.Xna.Framework.Audio
{
    public class AudioEngine
    {
        public AudioEngine(string settingsFile) { }
        public void Update() { }
    }

    public class WaveBank
    {
        public WaveBank(AudioEngine engine, string waveBankFile) { }
    }

    public class SoundBank
    {
        public SoundBank(AudioEngine engine, string soundBankFile) { }

        public void PlayCue(string name)
        {
            Console.WriteLine("cue " + name);
        }
    }
}
