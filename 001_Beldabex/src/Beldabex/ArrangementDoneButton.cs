using UnityEngine;
using Alvotia;
using Alvotia.UserInterface;
using Alvotia.Audio;

namespace Beldabex
{
    /// <summary>
    /// Adds no behaviour beyond ButtonHandler.
    /// </summary>
    public class ArrangementDoneButton : ButtonHandler
    {
    }
}
