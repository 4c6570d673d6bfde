/*
 * Reads a JSON list of commands from the "Command" bucket of the key-value store, lets a processor
 * handle the pending ones on the main thread, marks each handled command as completed, and writes
 * the list back with format version 1, keeping the server copy on conflict.
 */
using System;
using System.Collections.Generic;
using Promises;
using Alsanor.Services.Core.Data;

namespace Alsanor.Services.KeyValueStore
{
    public static class SbsAdminTool{

		static List<SbsCommand> GetCommandList()
		{
			// Any read or parse failure yields null, and DoProcessing then skips both processing
			// and saving.
			try
			{
				ISbsData data = SBS.KeyValueStore.ReadFromBucket("Command", null);

				if (data == null)
					return null;

				return Json.Deserialize<List<SbsCommand>>(data.Data);
			}
			catch
			{
				return null;
			}
		}

		static void SaveList(List<SbsCommand> list, int formatVersion)
		{
			SBS.KeyValueStore.WriteJsonToBucket ("Command", Json.Serialize (list), formatVersion, MergeHandler);
		}

		/// <summary>
		/// On a write conflict the server's data is kept unchanged.
		/// </summary>
		static ISbsData MergeHandler (ISbsData myData , ISbsData serverData)
		{
			return serverData;
		}
    
        public static void ProcessCommands (ICommandProcessor processor)
		{
            // The list is fetched inside a promise, and processing is queued on the main thread
            // once it resolves.
            var promise = Promise.WithAction(() => GetCommandList());
            promise.QueueOnMainThread((List<SbsCommand> result) => DoProcessing(processor, result));
		}

		static void DoProcessing (ICommandProcessor processor , List<SbsCommand> list)
		{
		    if(list != null)
            {
                foreach (var command in list) {
                    // A command is marked done only when the processor returns true; otherwise
                    // completed_at stays 0 and the command remains pending.
                    if (command.IsPending && processor.ProcessCommand (command)) {
                        command.completed_at = DateTime.UtcNow.GetUnixTimeStamp();
                        command.success = true;
                        command.result = "ok";
                    }
                }
                // The list is saved even when no command was processed.
                SaveList (list, 1);
            }

		}

        public static int GetUnixTimeStamp (this DateTime dateTime)
        {
            // Whole seconds since 1970-01-01, with the fraction dropped by the int cast; for
            // example, 1970-01-02 00:00 gives 86400.
            return (int) dateTime.Subtract (new DateTime (1970, 1, 1)).TotalSeconds;
        }
    }
}
