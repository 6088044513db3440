/*
 * Contract for an object that receives an integer result code through ReceiveResult.
 */
using UnityEngine;

namespace Services
{
	public interface IAPOrder
	{
		void ReceiveResult (int resultCode);
	}
}
