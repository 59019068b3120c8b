// Stand-in for the ZALDATO SDK: the init callbacks the game sets (progress, update prompt, finish, icons loaded).
using System;

namespace ZALDATO
{
    public static class ZALDATOInitAds
    {
        public static Action<float> acProgress;
        public static Action acCheckUpdate;
        public static Action acFinish;
        public static Action acFinishLoadIcon;
    }
}
