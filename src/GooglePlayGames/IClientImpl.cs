/*
 * Internal platform hooks: build a PlatformConfiguration from the client configuration, create a
 * TokenClient with a reset flag, deliver player stats through a status-and-stats callback for a
 * native client pointer, and set popup gravity.
 */
using GooglePlayGames.BasicApi;
using System.Runtime.CompilerServices;
using GooglePlayGames.Native.PInvoke;
using System;

namespace GooglePlayGames
{
	internal interface IClientImpl
	{
		PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
		TokenClient CreateTokenClient(bool reset);
		void GetPlayerStats(IntPtr apiClientPtr, Action<BasicApi.CommonStatusCodes, BasicApi.PlayerStats> callback);
		void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
	}
}
