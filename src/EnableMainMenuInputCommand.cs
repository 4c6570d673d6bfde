/*
 * Ends the input block begun by StartMainMenuAnimationsSequenceCommand by dispatching
 * DisableInputSignal with false.
 */
using strange.extensions.command.impl;
using Alsanor.HiddenGame.Controller;

public class EnableMainMenuInputCommand : Command
{
    [Inject]
    public DisableInputSignal DisableInputSignal { get; set; }

    public override void Execute()
    {
        DisableInputSignal.Dispatch(false);
    }
}
