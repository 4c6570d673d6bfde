/*
 * Keeps a clock that follows a daytime time server. A successful fetch stores the server time
 * together with the local UTC instant it arrived, and CurrentTime adds the local time elapsed
 * since then. Fetches run through a promise, one at a time, guarded by the updating flag. While no
 * server time is held, CurrentTime falls back to the device clock and Update retries every few
 * seconds. Resuming from pause fetches again when the clock jumped backwards or moved too far.
 */
namespace Alsanor.HiddenGame.Service
{
    using Promises;
    using System;
    using System.IO;
    using System.Net.Sockets;
    using UnityEngine;

    public class TimeService : MonoBehaviour, ITimeService
    {
        private const string TIME_SERVER = "129.6.15.30";
        /// <summary>
        /// The daytime server as "host:port", from the setting HIDDENGAME_TIME_HOST; this machine when unset.
        /// </summary>
        private static string[] TimeHost { get { return (Environment.GetEnvironmentVariable("HIDDENGAME_TIME_HOST") ?? "127.0.0.1:13").Split(':'); } }
        private const int TIMEOUT_MILLISECONDS = 1000;
        private const int RETRY_INTERVAL_SECONDS = 5;
        /// <summary>
        /// Seconds the clock may advance across a pause before the server time is fetched again;
        /// for example, a 30-second pause exceeds it and triggers a fetch.
        /// </summary>
        private const int INVALIDATE_BUFFER = 5;

        private DateTime lastTimeUpdated;
        private DateTime lastCorrectTime;
        private DateTime timeBeforePaused;

        private bool updating;

        private float nextUpdateTime;

        private Promise<DateTime> promise;

        public DateTime CurrentTime {
            get {
                if (this.IsValid) {
                    // Example: server time 12:00:00 is stored at local 11:59:50; at local 12:00:20
                    // this returns 12:00:30.
                    return this.lastCorrectTime + (DateTime.UtcNow - this.lastTimeUpdated);
                } else {
                    return Threadsafe.Time.UtcNow();
                }
            }
        }

        public bool IsValid {
            get {
                // MinValue is what GetNISTDate returns on failure, and it is also set when a fetch
                // starts. So this is false during a fetch and after a failed one.
                return this.lastCorrectTime != DateTime.MinValue;
            }
        }

        private void Awake()
        {
            // One second in the past so the first Update already passes the retry check. The fetch
            // started below then makes that Update skip starting another one.
            this.nextUpdateTime = Time.time - 1;
            this.UpdateAsync();
        }

        private void Update()
        {
            if (this.IsValid == false
                    && Time.time > this.nextUpdateTime) {
                if (this.updating == false) {
                    this.UpdateAsync();
                }

                this.nextUpdateTime = Time.time + RETRY_INTERVAL_SECONDS;
            }
        }

        private void OnApplicationPause(bool pause)
        {
            if (pause == true) {
                this.timeBeforePaused = this.CurrentTime;
            } else {
                DateTime now = this.CurrentTime;

                if (now < this.timeBeforePaused || now.Subtract(this.timeBeforePaused).TotalSeconds > INVALIDATE_BUFFER) {
                    AlsanorDebug.Log("Server Time invalidated, will update again.");
                    this.UpdateAsync();
                }
            }
        }

        // Background thread action for getting Nist-Time
        private DateTime FetchTime()
        {
            DateTime dateTime = this.GetNISTDate();

            this.lastTimeUpdated = Threadsafe.Time.UtcNow();
            this.lastCorrectTime = dateTime;
            this.updating = false;

            return dateTime;
        }


        public Promise<DateTime> UpdateAsync()
        {
            // If we're already updating, return the pending promise.
            if (this.updating == true) {
                return this.promise;
            }

            this.updating = true;
            // Clearing the stored time makes CurrentTime fall back to the device clock until
            // FetchTime finishes.
            this.lastCorrectTime = DateTime.MinValue;

            return this.promise = Promise.WithAction(() => this.FetchTime());
        }

        private class State
        {
            public TcpClient Client { get; set; }
            public bool Success { get; set; }

            public State()
            {
            }
        }

        private DateTime GetNISTDate()
        {
            try {
                TcpClient client = new TcpClient();
                // A host setting without a colon, or with a non-numeric port, throws here and is
                // caught below, giving DateTime.MinValue.
                IAsyncResult result = client.BeginConnect(TimeHost[0], int.Parse(TimeHost[1]), null, null);
                bool success = result.AsyncWaitHandle.WaitOne(TIMEOUT_MILLISECONDS);

                if (!success || !client.Connected)
                    return DateTime.MinValue;

                client.EndConnect(result);

                StreamReader sr = new StreamReader(client.GetStream());
                String response = sr.ReadToEnd();
                sr.Close();
                try {
                    client.Close();
                } catch {
                }

                // Accepts only replies longer than 47 characters that have UTC(NIST) at offset 38;
                // the date fields are then read at fixed offsets.
                if ((response.Length > 47) && (response.Substring(38, 9).Equals("UTC(NIST)"))) {
                    int jd = int.Parse(response.Substring(1, 5));
                    int yr = int.Parse(response.Substring(7, 2));
                    int mo = int.Parse(response.Substring(10, 2));
                    int dy = int.Parse(response.Substring(13, 2));
                    int hr = int.Parse(response.Substring(16, 2));
                    int mm = int.Parse(response.Substring(19, 2));
                    int sc = int.Parse(response.Substring(22, 2));

                    // Year digits 24 become 2024 when the first field is above 51544, and 2023
                    // otherwise.
                    if (jd > 51544)
                        yr += 2000;
                    else
                        yr += 1999;

                    return new DateTime(yr, mo, dy, hr, mm, sc);
                }
            } catch {
            }

            return DateTime.MinValue;
        }
    }
}
