/*
 * Declares the contract for results: each result exposes a Status.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}
}
