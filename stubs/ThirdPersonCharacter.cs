// Stand-in for Standard Assets' third-person character: only the move-speed multiplier that the
// movement upgrade raises. Walking itself is the host's part (it sets the animator's Forward).
using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    public class ThirdPersonCharacter : MonoBehaviour
    {
        public float MoveSpeedMultiplier { get; private set; } = 1f;

        /// <summary>Each call raises the multiplier by a tenth.</summary>
        public void SetMoveSpeedMultiplier() => MoveSpeedMultiplier += 0.1f;
    }
}
