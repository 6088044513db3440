/*
 * Empty classes used as signals that gold or stamina changed.
 */
using UnityEngine;
using Gameplay;

namespace GameEvents
{
    // Game State
    public class ModifyGoldEvent
    {
    }

    public class ModifyStaminaEvent
    {
    }
}
