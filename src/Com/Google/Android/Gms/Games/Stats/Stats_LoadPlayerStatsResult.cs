/*
 * Result type that exposes a PlayerStats object in addition to its Status.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}
