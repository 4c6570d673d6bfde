/*
 * Uses a super hint in a hidden-object game. It picks up to a configured number of active objects
 * at random and finds them one after another, leaving clues for last. Execute pauses the game,
 * spends one charge and starts PickupRoutine, which dispatches HOItemFoundSignal for each object
 * and waits for each clue's completion signal. HandleObjectPickedUp counts HOUpdateItemsSignal
 * calls, then unpauses and releases once the count reaches the list size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Promises;
using strange.extensions.command.impl;
using UnityEngine;
using Alsanor.HiddenGame.Controller;
using Alsanor.HiddenGame.Model.HOGame;
using Alsanor.HiddenGame.Model.HOGame.Layout;
using Alsanor.HiddenGame.Model.Player.Progress;
using Alsanor.HiddenGame.Service.Configuration;
using Alsanor.HiddenGame.Model.Player.Setting;

public class HOSuperHintCommand : Command
{

	/// <summary>
	/// The objects to find, chosen in Execute; count tallies item updates against this list's size.
	/// </summary>
	private List<HOContainer> objects;
	private int count;
	private bool _waiting;

	[Inject]
	public HOGameModel HOGameModel { get; set; }

	[Inject]
	public HOUpdateItemsSignal HOUpdateItemsSignal { get; set; }

	[Inject]
	public HOItemFoundSignal HOItemFoundSignal { get; set; }

	[Inject]
	public HOClueFoundCompletedSignal HOClueFoundCompletedSignal { get; set; }

	[Inject]
	public Player Player { get; set; }

	[Inject]
	public PlaySFXSignal PlaySFXSignal { get; set; }

	[Inject]
	public GenericConfigurationManager GenericConfigurationManager { get; set; }

	public override void Execute ()
	{
		// When the game is already paused, the command does nothing and no charge is spent.
		if (HOGameModel.Paused)
		{
			return;
		}

		Retain ();
		PlaySFXSignal.Dispatch ("super_hint");
		Player.SuperHintCharge--;

		HOGameModel.Paused = true;
		objects = HOGameModel.ActiveObjects.Where (o => o != null).ToList ();
		// Example: 8 active objects and a limit of 3 remove 5 objects at random positions.
		while (objects.Count > GenericConfigurationManager.SuperHintNumberOfAffectedObjects)
		{
			objects.RemoveAt (UnityEngine.Random.Range (0, objects.Count));
		}

		// Non-clues sort before clues, so the clue pickups, which wait for their own completion
		// signal, come last.
		objects.Sort (ObjectComparison);

		HOUpdateItemsSignal.AddListener (HandleObjectPickedUp);
		CoroutineRunner.StartRoutine<object> (PickupRoutine (objects));
	}

	private int ObjectComparison (HOContainer x, HOContainer y)
	{
		if (IsClue (x))
		{
			return IsClue (y) ? 0 : 1;
		}

		if (IsClue (y))
		{
			return -1;
		}

		return 0;
	}

	private bool IsClue (HOContainer obj)
	{
		return HOGameModel.Clues.Where (c => obj.Id == c.Id).FirstOrDefault () != null;
	}

	private IEnumerator PickupRoutine (List<HOContainer> objects) {		
		for (int i = 0; i < objects.Count; i++)
		{			
			while (!objects [i].Collider.enabled)
			{
				yield return null;
			}
			
			HOItemFoundSignal.Dispatch (objects[i].Id, true);
			
			if (IsClue(objects[i])) {
				_waiting = true;
				HOClueFoundCompletedSignal.AddListener (HandleHOClueFoundCompletedSignal);
				while (_waiting) {
					yield return null;
				}
				// The game is paused again after a clue, except after the last object.
				if (i < objects.Count -1) {
					HOGameModel.Paused = true;
				}
			}

			yield return new WaitForSeconds (0.5f);
		}
	}

	private void HandleHOClueFoundCompletedSignal ()
	{
		HOClueFoundCompletedSignal.RemoveListener (HandleHOClueFoundCompletedSignal);
		_waiting = false;
	}

	private void HandleObjectPickedUp (HOContainer[] activeObjects)
	{
		count++;
		if (count >= objects.Count)
		{
			HOUpdateItemsSignal.RemoveListener (HandleObjectPickedUp);
            HOGameModel.Paused = false;
			Release ();
		}
	}
}
