/*
 * Provides the current time, a validity flag and an asynchronous refresh.
 */
using System;
using Promises;

namespace Alsanor.HiddenGame.Service
{
	public interface ITimeService
	{
		DateTime CurrentTime { get; }
		bool IsValid { get; }
		Promise<DateTime> UpdateAsync();
	}
}
