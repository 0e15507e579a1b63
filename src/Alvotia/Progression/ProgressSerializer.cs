/*
 * An abstract class with no members: it cannot be instantiated, and a subclass gains no behavior
 * from it.
 */
using UnityEngine;
using TinyJSON;

namespace Alvotia.Progression
{
    public abstract class ProgressSerializer
    {
    
    }
    
    //  ************************************************************************************************************************
    //  ************************************************************************************************************************
}
