/*
 * Stats service contract: given a GoogleApiClient and a boolean flag, it returns a PendingResult
 * of Stats_LoadPlayerStatsResultObject.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}
}
