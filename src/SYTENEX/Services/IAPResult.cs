/*
 * Outcome of an in-app purchase: Success is 0, Fail is 1.
 */
using UnityEngine;

namespace SYTENEX.Services
{
	public enum IAPResult
	{
		Success,
		Fail
	}
}
