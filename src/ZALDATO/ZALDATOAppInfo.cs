/*
 * Plain data holder for app, device and campaign details. String fields start empty, while adId
 * and publisherAppId are nullable and start null, so an unset id can be told apart from zero.
 */
using UnityEngine;


    namespace ZALDATO
    {
        public class ZALDATOAppInfo
        {
            public string utmCampaign = string.Empty;
            public string utmSource = string.Empty;
            public int? adId;
            public string phone = string.Empty;
            public int? publisherAppId;
            public string imei = string.Empty;
            public string model = string.Empty;
            public string manufacturer = string.Empty;
            public string sdk = string.Empty;
            public string appVersion = string.Empty;
            public string utmMedium = string.Empty;
        }
    }
