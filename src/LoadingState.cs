/// <summary>
/// What the loading menu shows during a change of main view: Start shows the loading screen for
/// HO and puzzle scenes, FadeToBlack and FadeToLoadingMenu fade out the current view, End hides
/// the loading menu again.
/// </summary>
public enum LoadingState
{
	Start,
	FadeToBlack,
	FadeToLoadingMenu,
	End
}
