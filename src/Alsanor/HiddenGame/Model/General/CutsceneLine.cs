/*
 * Holds one cutscene line with its time value.
 */
namespace Alsanor.HiddenGame.Model.General
{
	public class CutsceneLine
	{
		public CutsceneLine ()
		{
		}
		
		public float time;
	}
}
