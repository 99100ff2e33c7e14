/*
 * Implemented by whatever waits on a purchase, receiving its IAPResult.
 */
using UnityEngine;

namespace SYTENEX.Services
{
	public interface IAPOrder
	{
		void GetResult(IAPResult result);
	}
}
