/*
 * Declares BaseNames in the Lexic namespace, a class with no members.
 */
namespace Lexic
{
	public class BaseNames
	{
	}
}
