/*
 * Adds no members; all behaviour is inherited from ButtonHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using Alvotia;
using Alvotia.UserInterface;
using Alvotia.Audio;

namespace Beldabex
{
    public class ArrangementDoneButton : ButtonHandler
    {
    }
}
