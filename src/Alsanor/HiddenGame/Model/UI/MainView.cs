/*
 * Top-level views the UI can show: core scenes, puzzle scenes, shop and gift popups, and
 * completion and rating screens, with None as the zero default. Values are implicit, so inserting
 * a member renumbers every member after it.
 */
namespace Alsanor.HiddenGame.Model.UI
{
    public enum MainView
    {
        None,

        StartScene,
        HOScene,
        MainMenuScene,
        DialogueScene,
        EndRoundScene,
        GatherYourThoughtsScene,
        EpisodeGateScene,
        GlobalMapScene,
        Cutscene,

        TilesPuzzleScene,
        AssemblePuzzleScene,
        LockPickPuzzleScene,
        RotatingTilesPuzzleScene,
        TimingPuzzleScene,
        SwipePuzzleScene,
        FingerprintsPuzzleScene,
        TakeFingerprintsPuzzleScene,

        ItemShopScene,
        PlayerItemPopupScene,
        FreeGiftScene,

        ChallengeCompletedScene,
        RatingFilterScene
    }
}
