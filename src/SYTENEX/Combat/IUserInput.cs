/*
 * Minimal input-source contract whose only member is a readable Name.
 */
using UnityEngine;

namespace SYTENEX.Combat
{
	public interface IUserInput 
	{		
		string Name {get;}
	}
}
