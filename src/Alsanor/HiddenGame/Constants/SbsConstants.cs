/*
 * Works out which backend environment the build runs in and serves the values kept per
 * environment, keyed by that id. The id is read once, lazily, from a text asset under Resources,
 * or assigned through the setter, and cached in _sbsEnvironmentId. Every lookup property indexes
 * its dictionary with it. Only GOOGLE_STORE_PUBLIC_KEY checks for the key first; the other lookups
 * throw KeyNotFoundException when the current id is not one of their keys. The CI, staging and
 * production flags compare the same id against the six known constants.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.HiddenGame.Constants
{
    public static class SbsConstants
    {
        public const string SBS_GAME_ID = "SBS_GAME_ID_PLACEHOLDER";

        /// <summary>
        /// Six environment ids: CI, staging and production for each of the two platforms. They are
        /// the keys of every dictionary below.
        /// </summary>
        public const string SBS_ENVIRONMENT_ID_IOS_CI = "SBS_ENVIRONMENT_ID_IOS_CI_PLACEHOLDER";
        public const string SBS_ENVIRONMENT_ID_IOS_STAGING = "SBS_ENVIRONMENT_ID_IOS_STAGING_PLACEHOLDER";
        public const string SBS_ENVIRONMENT_ID_IOS_PRODUCTION = "SBS_ENVIRONMENT_ID_IOS_PRODUCTION_PLACEHOLDER";
        public const string SBS_ENVIRONMENT_ID_ANDROID_CI = "SBS_ENVIRONMENT_ID_ANDROID_CI_PLACEHOLDER";
        public const string SBS_ENVIRONMENT_ID_ANDROID_STAGING = "SBS_ENVIRONMENT_ID_ANDROID_STAGING_PLACEHOLDER";
        public const string SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION = "SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION_PLACEHOLDER";
        #region SBS Environment

        private const string EDITOR_PATH_TO_SBS_ENVIRONMENT_ID = "Assets/Resources/SBSEnvironmentId.txt";
        /// <summary>
        /// Resources.Load takes a path relative to a Resources folder and without its extension,
        /// which is why this differs from the editor path.
        /// </summary>
        private const string INGAME_PATH_TO_SBS_ENVIRONMENT_ID = "SBSEnvironmentId";

        /// <summary>
        /// Only the three Android ids are keys here.
        /// </summary>
        public static readonly Dictionary<string, string> GOOGLE_STORE_PUBLIC_KEYS = new Dictionary<string, string>
        {
            { SBS_ENVIRONMENT_ID_ANDROID_CI, string.Empty },
            {SBS_ENVIRONMENT_ID_ANDROID_STAGING,"MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAmxKFYdjnqhCT1pXQDTPc10iuPoQTzajvd3wijrWneMel14jRQ6CB4Cl92lmlsvMkc5Mw1ZUe/gQUxbHk+GdVRbSiUP6jOVa0ora456jQVpP9RGbz9tq6pVU95q1gchNdW9O2YcvfzgckElJSGYdGPcr3HDsuOTprgPTMtWCs9B35A5Ym10wASJr5z0y5R0PaZa1dGL68GaDd+kxUvVybvN8SYj1xOibnM8a1Rhkn4srVxGGcRBqySqodVBpcqxUt/vhI8VQd5sGhTUZxWEJNmI58DkgcarIP7fpcOxXL4woFXZPGqhGLgDp4EFyxw+hQcM5IE91vWRj2KIuyNQWyiQIDAQAB"},
            {SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION,"MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAucIkwGgRla19fXDcY0VPkH68SBQipxEkgwU+jsot6myqiIbiJqbYEQRRA9YcEqDEjHv+woT4RmrN4nnbXpi7DqEiFYHzRmAO58njLzohGj5ZyvcxGzzaJf/eU+pgyUf8iRMlDEFNSh6nhnpUn43jRbhRh7qPMZYWK3XituOCee/8Cl02gZOGs3h+Be5UnclQS35RszlOsBheAoayers373FACwRDJqdLjgbyz15JSKNpP0Iz6ma0mgfO/+zrx+VhA6WICmAAkm15/EHt5c35FT8/AXeo7iYfuo4G2DvFiW0gKfseqVGuyvHudpMviahGaxxUmCI+MrGvy5SLaSRI0wIDAQAB"}
        };

        public static string GOOGLE_STORE_PUBLIC_KEY
        {
            get
            {
                // Checks for the key, so any iOS id, or an unknown one, returns an empty string
                // instead of throwing.
                return GOOGLE_STORE_PUBLIC_KEYS.ContainsKey(SBS_ENVIRONMENT_ID) ? GOOGLE_STORE_PUBLIC_KEYS[SBS_ENVIRONMENT_ID] : string.Empty;
            }
        }
        
        /// <summary>
        /// Cache for SBS_ENVIRONMENT_ID. Null means not yet resolved.
        /// </summary>
        private static string _sbsEnvironmentId;

        /// <summary>
        /// Holds a key for all six environment ids.
        /// </summary>
        private static readonly Dictionary<string, string> SBS_CONFIG_PUBLIC_KEYS = new Dictionary<string, string>
        {
            { SBS_ENVIRONMENT_ID_IOS_CI, "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAlRprrAAMvDiSiA88WGddCECezLYqpl7g/C2qnKPORLdotyioh850GexMDJ/gHx3sOGBdpuENJZFeSk/se8tg7vbQB9/QkdITj3VbYIE9kDLaujwaTlaElM4RrVytiYMdwJzpm4JNOnFQrZmqyNEugdFM8XU8ScnXOjm7eOakzSEvq9iI7AN94MS9O6/8hz9zqGNLdNbr+3MkFRicMOgi5InsgMK47YUGVhxwKpBLmacoHn/fXGq4HRmuL14sq7vKWI+n7tR2zqRkJJ3o2d7HKM8mclXJxofQFs7YhqsD7Uizd/Me0hueq/y7qlUK0G9SpuVwViFvGTNQegsW12wcvQIDAQAB" },
            { SBS_ENVIRONMENT_ID_IOS_STAGING, "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA7ytVsgOgCB40G9hIBjLnhm3wnhpwxNptjuiurwjfhdQdfn6xLUaIa4dtxci/f4XhVFn6/bwbF+64sD0BNb3w9QaQLGyCBZAtIAMf2iwV55LSaH34BivW3cn3bdfNoS+mdxswEkjM9CoIkf9eiXK8OtZoKrlMn5FIiWqUX2aty3UXOfev0XY/74pA6odQAhgbaSi/eu/rGkbLcaYD+E4RP1uIgBIapWr+HmhjFVSIS6n6SLp7GDkmcpwJvBEk7c6nwwMYCgcgsVxwjW7Rg8suERqFXp3wFeNxVuauSo20kfS9I2dH0LXITr1czh+tTMNCCBfBvsRu9PuUXvL1evuPtwIDAQAB" },
            { SBS_ENVIRONMENT_ID_IOS_PRODUCTION, "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAyasYJByT7WteOjZ+Mw0tbLXRFe1K4y4Fvi5bS61REaqo6DSbbiuaqykvD8bdpdwNR69AnQSNwhOzU4IDtDFA5T3MlqrFLM6MBOJnTdQlLIyGNui0353ZxLnJqEeHcqaouX3/Jwcwa1Y8D1M59c4usI/ju3X/Zk5pV5tl2N3g0LwJPMhTSoEuRr3u6l7tUEA4bXAc3u2/JKCNU5eT2DRXdUikJmz596UdL31C7qFdw2/LY4UaiqQgV2Xn+xj8bMzZ/19rjBxlsbiVIKbHcGTHgcBm2jCXDqABR/6D0qeiYFDIYdHJkkC8M3jz+PnjC3EW22HBrAuiAuVICo3CMgqK6wIDAQAB" },
            { SBS_ENVIRONMENT_ID_ANDROID_CI, "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAs2fovgb9QzUCgG5aiNJzcD3wNnEOxp+aChTp59mO/RM2vWNaFmu7PXH8DlBHLkl0l9d6d3xRQU/A1Fe9NFp1CYMbyBNYjC1Ore/eHnbWPfp0JaoQpxALtlg6lQlsALXG1sPehwycIVOmxqmsKGSUeMqVcRVHRF+q63lF6ijyO+iuaHn++0cDmjc9NKpl0aD0yexv12KpkdmCWSInMUBZ865XEep3utHJF2Q89AneUpE4gvp5PA0wj6/gzmM40KLoBaSydHZiBCzYA4QcYz7xkuhkx/mOOdqa9ft/AMkxdHzSey2aq9UKk+jwxSrF2zcWwPOPQlXQSi3fXvHCNBKV2wIDAQAB" },
            { SBS_ENVIRONMENT_ID_ANDROID_STAGING, "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAvd7gT9PE9Bv4ygiYUypZtdXUjzU64h7HZ5qvpGeqGkaJeuywrAbnFOHwUymtVPs3LdlwfHMw5V9s0nN2qfrQXrHBL9chY4dkyzTBhglHvFPE3CUpWlNvpV2DkHU2pQGHKGdirsVQ10lVxicsRHjfr/3lrm8917sJl5jst+T5ZasZbwBDX9/gWpZ6U1EcbhyHQdVjyUiyGzdbuAYKmurcEBgkUStptkReMKbEc3YV0BAdzZobP8zLatIQElf1ML9ueos3HfqlVOgDvAfXZZfKUNEnLoJnUOXv+MMnmbQ64tmCe+NqiUcZ8EdLxn06YCFFa4zKaG5qkdTLmlIzrc87+QIDAQAB" },
            { SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION, "MIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEAmowvUxJdZF8KZB3U4FZASkAXduvWo4xAkQawdSp/ciwOa89rpdESDwQKp4C28Et3ixkY3CEjb3AminxL1XtlBW7tGtl2LyGd+k/ANt/9KyEd177HqWtCwuQkvMovGUeGJLrg0BQG1Z1iwKnZv5/f5ng5JwmcDfA74lhI2xek1B19W6drr3NkFuUcSKx9b99Bt03G/83b85fBU5mE0Z15sfMOSTWMgiYNyTfwDWpdaFQMAzGtgMx6n4qyOT/M3BxaXvJHmZmXTQEggqr0o5WsK29iJicTcaWC8LPaWOWgWbhKtOW2zfd9cU5nVNyiGwAzycOHhsjwE/DpGQ8rBg0OMQIDAQAB" }
        };

        public static string SBS_CONFIG_PUBLIC_KEY
        {
            // Indexes without a check, so an id read from the file that matches none of the six
            // constants throws KeyNotFoundException here.
            get { return SBS_CONFIG_PUBLIC_KEYS[SBS_ENVIRONMENT_ID]; }
        }

        #region SBS admin

        /// <summary>
        /// Holds a key for all six environment ids.
        /// </summary>
        public static readonly Dictionary<string, string> SBS_ADMIN_IDS = new Dictionary<string, string>
        {
            {SBS_ENVIRONMENT_ID_IOS_CI, "SBS_ADMIN_ID_IOS_CI_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_IOS_STAGING, "SBS_ADMIN_ID_IOS_STAGING_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_IOS_PRODUCTION, "SBS_ADMIN_ID_IOS_PRODUCTION_PLACEHOLDER" },
            {SBS_ENVIRONMENT_ID_ANDROID_CI, "SBS_ADMIN_ID_ANDROID_CI_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_ANDROID_STAGING, "SBS_ADMIN_ID_ANDROID_STAGING_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION, "SBS_ADMIN_ID_ANDROID_PRODUCTION_PLACEHOLDER"}
        };

        public static string SBS_ADMIN_ID
        {
            // Indexes without a check, like SBS_CONFIG_PUBLIC_KEY.
            get { return SBS_ADMIN_IDS[SBS_ENVIRONMENT_ID]; }
        }

        public static readonly Dictionary<string, string> SBS_ADMIN_PASSWORDS = new Dictionary<string, string>() { };

        public static string SBS_ADMIN_PASSWORD
        {
            get { return SBS_ADMIN_PASSWORDS[SBS_ENVIRONMENT_ID]; }
        }

        #endregion

        #region facebook

        /// <summary>
        /// Holds a key for all six environment ids.
        /// </summary>
        private static readonly Dictionary<string, string> FB_IDS = new Dictionary<string, string>
        {
            {SBS_ENVIRONMENT_ID_IOS_CI, "FB_APP_ID_CI_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_IOS_STAGING, "FB_APP_ID_STAGING_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_IOS_PRODUCTION, "FB_APP_ID_PRODUCTION_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_ANDROID_CI, "FB_APP_ID_CI_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_ANDROID_STAGING, "FB_APP_ID_STAGING_PLACEHOLDER"},
            {SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION, "FB_APP_ID_PRODUCTION_PLACEHOLDER"}
        };

        public static string FB_ID
        {
            // Indexes without a check and throws for an unknown environment id.
            get { return FB_IDS[SBS_ENVIRONMENT_ID]; }
        }
        #endregion facebook

        #region check for update

        /// <summary>
        /// Maps each of the six environment ids to an address for the store or distribution page of
        /// that build.
        /// </summary>
        private static readonly Dictionary<string, string> _updateUrls = new Dictionary<string, string>
        {
            {
                SBS_ENVIRONMENT_ID_IOS_CI,
                "https://rink.hockeyapp.net/apps/HOCKEYAPP_APP_ID_IOS_CI_PLACEHOLDER"
            },
            {
                SBS_ENVIRONMENT_ID_ANDROID_CI,
                "https://rink.hockeyapp.net/apps/HOCKEYAPP_APP_ID_ANDROID_CI_PLACEHOLDER"
            },
            {
                SBS_ENVIRONMENT_ID_IOS_STAGING,
                "https://rink.hockeyapp.net/apps/HOCKEYAPP_APP_ID_IOS_STAGING_PLACEHOLDER"
            },
            {
                SBS_ENVIRONMENT_ID_ANDROID_STAGING,
                "market://details?id=net.norvalin.agentalice"
            },
            {
                SBS_ENVIRONMENT_ID_IOS_PRODUCTION,
                "https://itunes.apple.com/app/idAPP_STORE_ID_PLACEHOLDER"
            },
            {
                SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION,
                "market://details?id=com.alsanor.agentalice"
            }     
        };
        #endregion
        
        private static System.DateTime lastWriteTime;

        public static string SBS_ENVIRONMENT_ID
        {
            get
            {
                // The file is read only while the cache is null, so later reads cost nothing.
                if (_sbsEnvironmentId == null)
                {
                    TextAsset environmentTextAsset = Resources.Load<TextAsset>(INGAME_PATH_TO_SBS_ENVIRONMENT_ID);

                    // A missing asset and an empty one are treated alike.
                    if (environmentTextAsset == null || string.IsNullOrEmpty(environmentTextAsset.text))
                    {
                        Debug.LogWarning("SbsConstants: SBSEnvironmentId.txt under Resources not existing or empty - please create & add Id. Will use CI Id meanwhile.");
                        // The fallback is the Android CI id on every platform, which makes
                        // CI_BUILD true and PRODUCTION_BUILD false.
                        _sbsEnvironmentId = SBS_ENVIRONMENT_ID_ANDROID_CI;
                    }
                    else
                    {
                        // Surrounding whitespace and newlines are trimmed from the file text so
                        // the dictionary lookups match.
                        _sbsEnvironmentId = environmentTextAsset.text.Trim();
                    }
                }
                
                return _sbsEnvironmentId;
            }
            set
            {
                // Overrides the file without reading it. Assigning null makes the next get load
                // the file again.
                _sbsEnvironmentId = value;
            }
        }

        public static bool CI_BUILD
        {
            // Reads through the getter, so the first flag checked triggers the load from
            // Resources.
            get { return SBS_ENVIRONMENT_ID == SBS_ENVIRONMENT_ID_IOS_CI || SBS_ENVIRONMENT_ID == SBS_ENVIRONMENT_ID_ANDROID_CI; }
        }

        public static bool STAGING_BUILD
        {
            get { return SBS_ENVIRONMENT_ID == SBS_ENVIRONMENT_ID_IOS_STAGING || SBS_ENVIRONMENT_ID == SBS_ENVIRONMENT_ID_ANDROID_STAGING; }
        }

        /// <summary>
        /// An id that matches none of the six constants makes all three flags false.
        /// </summary>
        public static bool PRODUCTION_BUILD
        {
            get { return SBS_ENVIRONMENT_ID == SBS_ENVIRONMENT_ID_IOS_PRODUCTION || SBS_ENVIRONMENT_ID == SBS_ENVIRONMENT_ID_ANDROID_PRODUCTION; }
        }

        #endregion

        public static string UPDATE_URL
        {
            // Indexes without a check and throws KeyNotFoundException for an unknown environment
            // id.
            get { return _updateUrls[SBS_ENVIRONMENT_ID]; }
        }

    }
}
