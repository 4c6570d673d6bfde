/*
 * Lets a main-menu subview hold its shown and episode-map signals and report the type of subview
 * that appeared.
 */
using System;
using Alsanor.HiddenGame.Controller;

namespace Alsanor.HiddenGame.Views.MainMenu
{
  public interface IMainMenuSubviewShown
  {
    MainMenuSubviewShownSignal MainMenuSubviewShownSignal { get; set; }
    ShowEpisodeMapSignal ShowEpisodeMapSignal { get; set; }
    void MainMenuSubviewShown(Type subView);
  }
}
