// A plain stand-in for the Invector third-person controller asset: only what AIBehaviour calls.
using UnityEngine;

public class vObjectDamage : MonoBehaviour
{
    public float damage = 10;
}

namespace Invector.CharacterController
{
    public class vThirdPersonController : MonoBehaviour
    {
        public float currentHealth = 100;

        public void TakeDamage(float damage, bool hitReaction)
        {
            currentHealth -= damage;
        }
    }
}
