/*
 * Data for one ad entry: its type, text, links, timings and orientation. ADS_TYPE values are the
 * distinct powers of two 2, 4, 16 and 32.
 */
using UnityEngine;

namespace ZALDATO
{
    public class ZALDATOCrossAds
    {
        public enum ADS_TYPE {BANNER = 2, INTERESTITIAL = 4, ICON = 16 ,MOREGAME = 32}

        public ADS_TYPE adsType;
        public string title;
        public string uri;
        public string imageUrl;
        public int skipTime;
        public int showTime;
        public int orientation;
    }
}
