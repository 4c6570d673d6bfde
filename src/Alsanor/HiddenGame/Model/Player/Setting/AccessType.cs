namespace Alsanor.HiddenGame.Model.Player.Setting
{
    //DO NOT CHANGE ORDER OR REMOVE VALUES!
    public enum AccessType
    {
        /// <summary>
        /// The numeric values depend on order, per the note above.
        /// </summary>
        MasteryLock,
        SceneExpansion,
        SceneLock,
        SceneUnlock,
        SceneContraction
    }
}
