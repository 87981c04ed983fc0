// A replacement for the shooter kit (CoverShooter): health with its hand-on to the character's
// scripts, the motor's weapons and grenades, guns, ammo bars, camera and input settings.
using UnityEngine;

namespace CoverShooter
{
    public class CharacterHealth : MonoBehaviour
    {
        public float Health = 100;
        public float MaxHealth = 100;

        /// <summary>
        /// Lowers Health, tells the object's scripts of the hit (GetHit) and, when Health first
        /// reaches 0, of the death (Death).
        /// </summary>
        public void Deal(float amount, Transform attacker = null)
        {
            bool wasAlive = Health > 0;
            Health = System.Math.Max(0, Health - amount);
            SendMessage("GetHit", attacker, SendMessageOptions.DontRequireReceiver);
            if (wasAlive && Health <= 0)
                SendMessage("Death", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Draws nothing: counts the hits it was shown.
    /// </summary>
    public class CharacterEffects : MonoBehaviour
    {
        public int Hits;

        public void OnHit() { Hits++; }
    }

    public class Gun : MonoBehaviour
    {
        public string Name;
        public int Ammo;
        public int Clip;
    }

    public struct WeaponDescription
    {
        public GameObject Item;

        public Gun Gun { get { return Item ? Item.GetComponent<Gun>() : null; } }
    }

    public class GrenadeDescription
    {
        public int Ammo;
    }

    public class CharacterMotor : MonoBehaviour
    {
        public WeaponDescription[] Weapons = new WeaponDescription[0];
        public GrenadeDescription Grenade = new GrenadeDescription();
        public Gun Gun;

        public bool IsAlive
        {
            get
            {
                CharacterHealth health = GetComponent<CharacterHealth>();
                return health == null || health.Health > 0;
            }
        }

        /// <summary>
        /// No grenade is ever thrown here, so there is none to cancel.
        /// </summary>
        public void InputCancelGrenade() { }
    }

    public class AmmoBar : MonoBehaviour
    {
        public Gun Target;
    }

    public class ThirdPersonCamera : MonoBehaviour
    {
        public bool IsCrosshairEnabled = true;
    }

    public class ThirdPersonInput : MonoBehaviour
    {
        public enum Controls { Joystick, Keypad }

        public Controls controls;
        public Quaternion initAngle = Quaternion.identity;
    }

    public class FighterBrain : MonoBehaviour { }

    public class Cover : MonoBehaviour { }
}
