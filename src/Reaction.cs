using UnityEngine;

public interface Reaction
{
   /// <summary>
   /// Single hook for objects that respond to an event without callers knowing their type.
   /// </summary>
   void React();
}
