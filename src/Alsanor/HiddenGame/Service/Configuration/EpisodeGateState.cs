/*
 * Plain value bundle of flags, a price and a text that EpisodeManager.GetEpisodeState fills for
 * the gate before the next episode; ToString prints every field except earlyAccessText.
 */
namespace Alsanor.HiddenGame.Service.Configuration
{
	public struct EpisodeGateState {
        public bool showUnlock;
		public bool showPreorder;
		public bool showAvailable;
        public bool wasPreordered;
		public bool isReleased;
		public int price;
		public string earlyAccessText;

        public override string ToString ()
        {
            return string.Format ("showUnlock:{0}, showPreorder:{1}, showAvailabel:{2}, wasPreordered:{3}, isReleased:{4}, price:{5}", showUnlock, showPreorder, showAvailable, wasPreordered, isReleased, price);
        }
	}
}
