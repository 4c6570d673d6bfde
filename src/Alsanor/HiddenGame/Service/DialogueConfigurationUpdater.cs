  /*
   * Fills each task's start and complete dialogues with lines read from the "Dialogues" sheet of
   * the episode's localization spreadsheet. Rows are read either as an async promise or
   * synchronously and then wrapped in a promise. The rows are grouped by episode-prefixed key, and
   * each task dialogue whose Id matches a key is rebuilt line by line. Each row becomes a
   * DialogueLine with four speaker slots, an active speaker, a choice type and an effect.
   */
  namespace Alsanor.HiddenGame.Service
  {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Alsanor.GoogleDocs;
    using Alsanor.HiddenGame.Model.Player.Setting;
    using Alsanor.HiddenGame.Constants;

    using Promise = Promises.Promise;
    using Promises;
  
  
  	public class DialogueConfigurationUpdater
  	{
          public class DialogueConfigurationLine
          {
              string _key;

              public string key 
              {
              	set {
              		// A null key stays null; other keys are lower-cased and trimmed whenever they
              		// are set.
              		_key = (value != null) ? value.ToLower().Trim() : value;
              	}
              	get {
              		return _key;
              	}
              }
              public string left;
              public string leftmood;
              public string centerleft;
              public string centerleftmood;
              public string centerright;
              public string centerrightmood;
              public string right;
              public string rightmood;
              public string speaker;
              public string item;
              public string choiceoftype;
              public string showonlyincaseofoption;
			  public string playeffect;

              public bool WithoutCharacters 
              {
              	get {
              		return 		string.IsNullOrEmpty(left) 
              					&& string.IsNullOrEmpty(centerleft) 
              					&& string.IsNullOrEmpty(centerright) 
              					&& string.IsNullOrEmpty(right);
              	}
              }

              public override string ToString ()
              {
                  return string.Format ("[DialogueConfigurationLine: key={0}, left={1}, leftMood={2}, centerleft={3}, centerleftMood={4}, centerright={5}, centerrightMood={6}, right={7}, rightMood={8}, speaker={9}, item={10}, choiceOfType={11}, showOnlyInCaseOfOption={12}, WithoutCharacters={13}]", key, left, leftmood, centerleft, centerleftmood, centerright, centerrightmood, right, rightmood, speaker, item, choiceoftype, showonlyincaseofoption, WithoutCharacters);
              }
          }

          public static Promise<Episode> UpdateDialogueConfiguration (Alsanor.HiddenGame.Model.Player.Setting.Episode episode, bool async)
          {
              var worksheet = "HiddenGame/Story+ArtContent/Localization/" + episode.Id;

              UnityEngine.Debug.Log ("Getting dialogue configuration for " + episode.Id);

              Promise<DialogueConfigurationLine[]> promiseAllDialogues = null;
              if (async) 
              {
              	promiseAllDialogues = WorksheetReader.GetTable<DialogueConfigurationLine> (
	                      worksheet,
	                      DataConstants.GetEpisodeDialogueLocalizationSpreadSheet (episode.Id),
	                      "Dialogues");
              }
              else
              {
              	// The table is read here, before the promise exists, so the returned promise only
              	// hands back entries that are already loaded.
              	var entries = WorksheetReader.GetTableAwait<DialogueConfigurationLine> (
	                      worksheet,
	                      DataConstants.GetEpisodeDialogueLocalizationSpreadSheet (episode.Id),
	                      "Dialogues");
              	promiseAllDialogues = Promise.WithAction(() => {
              		return entries;
              	});
              }

              var promise = promiseAllDialogues
                  .Then (allEntries => {
                      var dialogueDict = new Dictionary<string, List<DialogueConfigurationLine>> (StringComparer.OrdinalIgnoreCase);
                      // Rows with no key, or with all four character columns empty, are dropped.
                      // Rows that share a key are kept in sheet order under that key.
                      foreach (var entry in allEntries.Where(line => line != null && !string.IsNullOrEmpty (line.key) && !line.WithoutCharacters)) {
                          // Passing through the setter again lower-cases the prefix too; for
                          // example, episode "Ep1" and key " Intro " give "ep1.intro".
                          entry.key = episode.Id + "." + entry.key;
                          if (!dialogueDict.ContainsKey (entry.key)) {
                              dialogueDict [entry.key] = new List<DialogueConfigurationLine> ();
                          }
                          dialogueDict [entry.key].Add (entry);
                      }

                      foreach (var t in episode.Tasks) {
                          UpdateDialogue (t, t.DialogueStart, dialogueDict);
                          UpdateDialogue (t, t.DialogueComplete, dialogueDict);
                      }

                      UnityEngine.Debug.Log ("done.");
                      return episode;
                  });
              return promise;
          }
  
          private static void UpdateDialogue (ITask task, Dialogue dialogue, Dictionary<string, List<DialogueConfigurationLine>> dialogueDict)
          {
              try {
                  if (dialogue != null) {
                      // The existing lines are cleared even when no key matches, so an unmatched
                      // dialogue ends up with no lines.
                      dialogue.Lines.Clear ();

                      // Normalized the same way as row keys; the dictionary also ignores case.
                      var lookupKey = dialogue.Id.ToLower ().Trim ();
                      if (dialogueDict.ContainsKey (lookupKey)) {
                          var lines = dialogueDict [lookupKey];
                          foreach (var configLine in lines) {
                              dialogue.Lines.Add (CreateDialogueLine (configLine));
                          }
                      }
                  } else if (task.DialogueStart == null && task.DialogueComplete == null) {
                      // Logged only when the task has neither dialogue, so a task missing just one
                      // of them is not reported.
                      UnityEngine.Debug.LogError (string.Format ("Task '{0}' has no dialogue start _and_ no dialogue complete object!", task));
                  }
              } catch (Exception e) {
                  // Errors are logged and swallowed so that one broken dialogue doesn't stop the
                  // remaining tasks. A dialogue that fails partway keeps only the lines added
                  // before the error.
                  UnityEngine.Debug.LogError (e);
              }
          }
  
  
  
          private static DialogueLine CreateDialogueLine (DialogueConfigurationLine configLine)
          {
              var line = new DialogueLine ();
  
              // Slots 0 to 3 are left, center-left, center-right and right; an empty column leaves
              // that slot null.
              line.Speakers[0] = GetSpeaker (configLine.left, configLine.leftmood);
              line.Speakers[1] = GetSpeaker (configLine.centerleft, configLine.centerleftmood);
              line.Speakers[2] = GetSpeaker (configLine.centerright, configLine.centerrightmood);
              line.Speakers[3] = GetSpeaker (configLine.right, configLine.rightmood);
  
              line.Clue = configLine.item;
              // Index of the first non-null speaker whose Id matches the speaker column under
              // EqualsIgnoreCase, or -1 if none does.
              line.ActiveSpeakerIndex = Array.FindIndex (line.Speakers, s => s != null && s.Id.EqualsIgnoreCase (configLine.speaker));
              line.Choice = GetEnum<DialogueLine.ChoiceType> (configLine.choiceoftype);
              line.ShowOnlyInCaseOfOption = configLine.showonlyincaseofoption;
			  // Unlike GetEnum, an effect name that does not parse throws, and UpdateDialogue's
			  // catch logs it.
			  line.playEffect = string.IsNullOrEmpty(configLine.playeffect) ? DialogueEffect.None : (DialogueEffect)Enum.Parse(typeof(DialogueEffect), configLine.playeffect);

              return line;
          }
  
          private static Speaker GetSpeaker (string id, string mood)
          {
              if (!string.IsNullOrEmpty (id)) {
                  return new Speaker () {
                      Id = id.ToLower().Trim(),
                      Mood = GetEnum<Speaker.MoodType> (mood)
                  };
              }
              return null;
          }
  
          /// <summary>
          /// Returns default(T) for null or unparsable text instead of throwing.
          /// </summary>
          private static T GetEnum<T> (string description) where T : struct
          {
              try {
                  return (T)Enum.Parse (typeof(T), description);
              } catch (Exception) {
                  return default(T);
              }
          }
      }

}
