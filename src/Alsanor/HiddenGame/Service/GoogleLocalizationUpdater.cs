/*
 * Downloads localization worksheets with WorksheetReader.GetTable and merges them into one
 * dictionary from language id to key→text. Each sheet fetch drops rows with empty keys and puts a
 * prefix on the rest, so sheets for different episodes and scenes land in separate key ranges. All
 * fetches are joined into one promise; when it resolves, HandleDataFetched treats every public
 * LocalizationLine field except key as a language column. Keys repeated within one sheet get index
 * suffixes, and keys repeated across sheets are overwritten with a warning. Outer and inner
 * dictionaries both compare keys ignoring case.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Alsanor.GoogleDocs;
using Promises;
using Alsanor.HiddenGame.Model.Player.Setting;
using Alsanor.HiddenGame.Constants;
using System.Linq;

namespace Alsanor.HiddenGame.Service
{
    public class GoogleLocalizationUpdater
    {
        public static Promise<Dictionary<string, Dictionary<string, string>>> UpdateGeneralLocalization()
        {
            List<Promise<object>> promises = new List<Promise<object>>();

            // general (shared) localization
            promises.Add(FetchDataAndAddPrefix("HiddenGame/Story+ArtContent/Localization"
                                               , "General_Localization"
                                               , "Sheet1"));
            Promise<object[]> allTablesDone = Promise.Collect(promises.ToArray());
            return allTablesDone.Then(HandleDataFetched);
        }

        public static Promise<Dictionary<string, Dictionary<string, string>>> UpdateEpisodeLocalization(Episode episode)
        {
            string localizationFolder = "HiddenGame/Story+ArtContent/Localization/" + episode.Id;
            List<Promise<object>> promises = new List<Promise<object>>();
            // For an episode "E1", dialogue keys become "E1.<key>", scene object keys
            // "E1.Scene3.<key>" and the general episode sheet also "E1.<key>", so dialogue and
            // general keys share one range and clashes go through AddLanguageToDict.
            string dialogueKeyPrefix = episode.Id + ".";
            promises.Add(FetchDataAndAddPrefix(localizationFolder
                                               , DataConstants.GetEpisodeDialogueLocalizationSpreadSheet(episode.Id)
                                               , "Dialogues"
                                               , dialogueKeyPrefix));

            IEnumerable<Scene> scenes = episode.FindAllItems<Scene>();
            foreach (Scene scene in scenes)
            {
                // Each scene reads the worksheet named "Scene" plus its number from the episode's
                // objects spreadsheet.
                string keyPrefix = dialogueKeyPrefix + "Scene" + scene.Number + ".";             
                promises.Add(FetchDataAndAddPrefix(localizationFolder
                                                   , DataConstants.GetEpisodeObjectsLocalizationSpreadSheet(episode.Id)
                                                   , "Scene" + scene.Number
                                                   , keyPrefix));
            }

            // general (shared) localization
            promises.Add(FetchDataAndAddPrefix(localizationFolder
                                               , DataConstants.GetEpisodeGeneralLocalizationSpreadSheet(episode.Id)
                                               , "Sheet1"
                                               , dialogueKeyPrefix));

            Promise<object[]> allTablesDone = Promise.All(promises.ToArray());
            return allTablesDone.Then(HandleDataFetched);
        }

        private static Promise<object> FetchDataAndAddPrefix(string folderName
                                                             , string spreadsheetName
                                                             , string worksheetName
                                                             , string keyPrefix = "")
        {
            Debug.Log(string.Format("FetchDataAndAddPrefix: {0}/{1} sheet {2}, keyPrefix {3}", folderName, spreadsheetName, worksheetName, keyPrefix));
            var tableDone = WorksheetReader.GetTable<LocalizationLine>(folderName
                                                                       , spreadsheetName
                                                                       , worksheetName);

            // Typing the result as object lets tables from all sheets sit in one promise array;
            // HandleDataFetched casts them back.
            Promise<object> tableDonePrefixed = tableDone.Then<object>(
                delegate(LocalizationLine[] obj) {
                    LocalizationLine[] table = obj;
                    // remove empty keys
                    table = table.Where(delegate(LocalizationLine line) {
                        // Null or empty keys are dropped before prefixing, so no entry becomes
                        // just the bare prefix.
                        return line.key != null && line.key.Length > 0;
                    }).ToArray();
                    // add keyRulePrefix
                    for (int j = 0; j < table.Length; j++)
                    {
                        // The prefix is written back into the rows, so later grouping and
                        // dictionary keys all include it.
                        table[j].key = keyPrefix + table[j].key;
                    }
                    Debug.Log(string.Format("FetchDataAndAddPrefix DONE: {0}/{1} sheet {2}, keyPrefix {3}", folderName, spreadsheetName, worksheetName, keyPrefix));
                    return table;
                });
            return tableDonePrefixed;
        }

        private static Dictionary<string, Dictionary<string, string>> HandleDataFetched(object[] tables)
        {
            var localizationDictionary = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            foreach (object table in tables)
            {
                // Each element must be a LocalizationLine[], which is what every
                // FetchDataAndAddPrefix result holds.
                LocalizationLine[] tableLines = (LocalizationLine[])table;
                CreateJsonDictionaries(localizationDictionary, tableLines);
            }

            return localizationDictionary;
        }

        private static void CreateJsonDictionaries(Dictionary<string, Dictionary<string, string>> dictToAddTo
                                                   , LocalizationLine[] rows)
        {
            // An empty sheet adds nothing, not even an empty dictionary for each language.
            if (rows == null || rows.Length == 0)
            {
                return;
            }

            // Reflection turns each public field except key into a language whose id is the field
            // name; a field named de fills the "de" dictionary.
            System.Reflection.FieldInfo[] fieldInfos = typeof(LocalizationLine).GetFields();
            foreach (System.Reflection.FieldInfo fieldInfo in fieldInfos)
            {
                if (fieldInfo.Name != "key")
                {
                    CreateLanguageSpecificJsonDictionary(dictToAddTo, rows, fieldInfo.Name);
                }
            }
        }

        private static void CreateLanguageSpecificJsonDictionary(Dictionary<string, Dictionary<string, string>> dictToAddTo
                                                                 , LocalizationLine[] rows
                                                                 , string languageId)
        {
            Dictionary<string, string> newdict = CreateDictionary(rows, languageId);
            AddLanguageToDict(dictToAddTo, newdict, languageId);
        }

        private static void AddLanguageToDict(Dictionary<string, Dictionary<string, string>> dictToAddTo
                                              , Dictionary<string, string> dictToAdd
                                              , string languageId)
        {
            if (!dictToAddTo.ContainsKey(languageId))
            {
                dictToAddTo.Add(languageId, new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
            }

            Dictionary<string, string> languageDict = dictToAddTo[languageId];
            foreach (string key in dictToAdd.Keys)
            {
                // Keys are compared ignoring case, so "A" from one sheet replaces "a" from
                // another; the table processed last wins.
                if (languageDict.ContainsKey(key))
                {
                    Debug.LogWarning(string.Format("Key {0} already exist in the dictionary", key));
                }

                languageDict[key] = dictToAdd[key];
            }
        }

        private static Dictionary<string, string> CreateDictionary(LocalizationLine[] rows, string languageId)
        {
            var newDict = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            System.Reflection.FieldInfo langFieldInfo = typeof(LocalizationLine).GetField(languageId);

            // GroupBy uses the default case-sensitive comparer while newDict ignores case. So
            // "Hint" and "hint" form two groups of one, and the second overwrites the first.
            IEnumerable<IGrouping<string, LocalizationLine>> groupedByKey = rows.GroupBy(row => row.key, row => row);

            // add all rows to the dictionary (language specific)
            foreach (var keyGrouping in groupedByKey)
            {
                int count = keyGrouping.Count();
                int index = 0;
                foreach (LocalizationLine line in keyGrouping)
                {
                    // A key found three times in one sheet is stored as "E1.hint.0", "E1.hint.1"
                    // and "E1.hint.2"; a key found once keeps its bare name. index advances even
                    // for null cells, so suffixes follow row order in every language.
                    string keyAppendix = count > 1 ? "." + index++ : string.Empty;
                    object langVal = langFieldInfo.GetValue(line);
                    // Null cells are skipped, so that key is absent for that language only.
                    if (langVal != null)
                    {
                        newDict[line.key + keyAppendix] = langVal.ToString();
                    }
                }
            }
            return newDict;
        }
    }
}
