using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalnodor.UnfuddleSystem
{
    /// <summary>
    /// Pairs a runtime type with the counter value handed out for one tracked object.
    /// </summary>
    public class TypeIdentifier
    {
        private Type _type;
        private int _typeID;

        public TypeIdentifier(Type type, int typeID)
        {
            _type = type;
            _typeID = typeID;
        }

        // disabled no-arg constructor
        private TypeIdentifier()
        {
        }

        public Type type
        {
            get
            {
                return _type;
            }
        }

        public int typeID
        {
            get
            {
                return _typeID;
            }
        }
    }

    /// <summary>
    /// Handles the relationships between weak references to objects, their real
    /// type, and a unique ID per object reference. An object reference will get
    /// the same type ID as long as some WeakReference references it.
    /// </summary>
    public class TypeIdentifierHandler
    {
        List<WeakReference> _trackedRefs;
        Dictionary<WeakReference, TypeIdentifier> _refToId;
        int typeCounter;

        public TypeIdentifierHandler()
        {
            _trackedRefs = new List<WeakReference>();
            _refToId = new Dictionary<WeakReference, TypeIdentifier>();
            typeCounter = 0;
        }

        /// <summary>
        /// Attempts to find an existing reference to the same underlying object,
        /// otherwise, creates a new reference.
        /// </summary>
        /// <param name="objRef">reference to an existing object</param>
        /// <returns>a unique identifier for that object and its type</returns>
        public TypeIdentifier ObtainReferenceID(object objRef)
        {
            // A linear scan that compares by reference and drops dead entries as it goes.
            for (int i = 0; i < _trackedRefs.Count; i++)
            {
                if (_trackedRefs[i].IsAlive)
                {
                    if (_trackedRefs[i].Target == objRef)
                    {
                        // Reuses the stored WeakReference, since the dictionary keys on reference
                        // identity.
                        return ObtainReferenceID(_trackedRefs[i]);
                    }
                }
                else
                {
                    // dead reference, trim
                    if (ClearReference(_trackedRefs[i]))
                    {
                        // Removal shifts later entries down, so the same index is checked again.
                        i--;
                    }
                }
            }
            // Not found: a new WeakReference is made, which gets a new ID.
            return ObtainReferenceID(new WeakReference(objRef));
        }

        /// <summary>
        /// Finds and returns an existing unique ID linked to the object the WeakReference tracks.
        /// otherwise, creates a new unique ID linked to the object the WeakReference tracks.
        /// </summary>
        /// <param name="weakRef">weak reference to an existing object</param>
        /// <returns>a unique identifier for that object and its type</returns>
        public TypeIdentifier ObtainReferenceID(WeakReference weakRef)
        {
            if (_refToId.ContainsKey(weakRef))
            {
                return _refToId[weakRef];
            }
            else
            {
                if (weakRef.IsAlive)
                {
                    // IDs start at 1 and rise with each new object. They are never reused, even
                    // after references are cleared.
                    typeCounter += 1;
                    // Uses the object's runtime type, not the declared type.
                    Type type = weakRef.Target.GetType();
                    TypeIdentifier id = new TypeIdentifier(type, typeCounter);
                    _trackedRefs.Add(weakRef);
                    _refToId.Add(weakRef, id);
                    return id;
                }
                else
                {
                    // The object being tracked is already null, no sense in holding onto this
                    return null;
                }
            }
        }

        /// <summary>
        /// Removes all mappings relating to the given reference
        /// </summary>
        /// <param name="reference">the weak reference</param>
        /// <returns>
        /// true if the reference had a mapping that was successfully removed.
        /// false if the reference wasn't referenced by this.
        /// </returns>
        public bool ClearReference(WeakReference reference)
        {
            if (_refToId.ContainsKey(reference))
            {
                // List removal is linear, and the list and dictionary must stay in step.
                _trackedRefs.Remove(reference);
                _refToId.Remove(reference);
                return true;
            }
            return false;
        }
    }
}
