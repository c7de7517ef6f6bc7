/*
 * Concrete actions run by a transition, each receiving the time span it may use. They show
 * localised text, hand over an item, change room, play a timeline or sound, push rigidbodies,
 * shake a transform, step other stateful objects, switch a room's light or load the end scene. The
 * item, force and explosion actions keep a private flag so that each instance acts only on its
 * first call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;
using I2.Loc;
using UnityEngine.Playables;

namespace Calsaza
{
    public class TextShowAction : AbstractAction
    {
        [ValueDropdown("ValuesFunction")]
        public string LocaliseStr;

        /// <summary>
        /// Feeds the inspector dropdown with every term known to the localisation manager, so
        /// LocaliseStr is picked from existing terms.
        /// </summary>
        IList<ValueDropdownItem<string>> ValuesFunction()
        {
             List<string> terms = LocalizationManager.GetTermsList();
             ValueDropdownList<string> values = new ValueDropdownList<string>();
             foreach (var term in terms)
                values.Add(term);

            return values;
        }

        public override void DoAction(float duration)
        {
            RoomMenuProxy.Instance.SetText(LocaliseStr, duration);
        }
    }

    public class GiveItemAction : AbstractAction
    {
        public BaseItem Item;

        public Transform pickUpPoint;

        private bool alreadyGiven = false;

        public override void DoAction(float duration)
        {
            // One-shot: later runs of the same transition do not add the item again.
            if (alreadyGiven)
                return;

            // Add item to grab list 
            Inventory.Instance.AddToInventory(Item, pickUpPoint.position, pickUpPoint.rotation);
            alreadyGiven = true;
        }
    }

    public class RoomTransitionAction : AbstractAction
    {
        public RoomNavigationData roomTransition;
        public Room toRoom;

        public override void DoAction(float duration)
        {
            RoomViewManager.Instance.Transition(toRoom);
        }
    }

    public class TimelineAction : AbstractAction
    {
        public PlayableDirector target;
        public PlayableAsset playableAsset;

        public override void DoAction(float duration)
        {
            // With no asset set, the director plays whatever asset it already holds.
            if(playableAsset != null)
                target.Play(playableAsset);
            else 
                target.Play();
        }
    }

    public class PlaySoundAction : AbstractAction
    {
        public Sound sound;

        public override void DoAction(float duration)
        {
            SoundManager.Instance.PlaySound(sound, 1f);
        }
    }

    public class AddForceAction : AbstractAction
    {
        public Rigidbody target;
        public Vector3 force;
        public Vector3 torque;

        private bool alreadyAdded = false;

        public override void DoAction(float duration)
        {
            if (alreadyAdded)
                return;

            // Set before touching the body so the guard holds for all later calls; isKinematic is
            // cleared first because forces have no effect on a kinematic body.
            alreadyAdded = true;
            target.isKinematic = false;
            target.AddForce(force);
            target.AddTorque(torque);
        }
    }

    public class ExplosionAction : AbstractAction
    {
        public Transform   target;
        public Vector3 minForce;
        public Vector3 maxForce;
        
        private bool alreadyExploded = false;

        public override void DoAction(float duration)
        {
            if (alreadyExploded)
                return;

            alreadyExploded = true;
            // Each direct child of target needs a Rigidbody; each gets its own random force, after
            // being made non-kinematic so the force takes effect.
            for (int i = 0, c = target.childCount; i < c; ++i)
            {
                var rb = target.GetChild(i).GetComponent<Rigidbody>();
                rb.isKinematic = false;
                rb.AddForce(RandomForce());
            }
        }

        private Vector3 RandomForce()
        {
            // Each axis is drawn on its own, uniformly between the min and max components, e.g.
            // min (0, 2, 0) and max (0, 5, 0) give a straight upward push of 2 to 5.
            float x = UnityEngine.Random.Range(minForce.x, maxForce.x);
            float y = UnityEngine.Random.Range(minForce.y, maxForce.y);
            float z = UnityEngine.Random.Range(minForce.z, maxForce.z);
            return new Vector3(x, y, z);
        }
    }

    public class ShakeAction : AbstractAction
    {
        public Transform target;
        public float strength = 1.0f;
        public int vibrato = 10;
        public float randomness = 90;

        public override void DoAction(float duration)
        {
            // The shake lasts the full span the transition gave this action.
            target.DOShakePosition(duration, strength, vibrato, randomness);
        }
    }

    public class TapAction : AbstractAction
    {
        public IStateful[] targets;

        public override void DoAction(float duration)
        {
            // Advances each target one step along its own default transition.
            foreach (var obj in targets)
                obj.Transition();
        }
    }

    public class RoomLight : AbstractAction
    {
        public Room target;
        public bool enableLight; 

        public override void DoAction(float duration)
        {
            if (enableLight)
                target.SetLightOnState();
            else 
                target.SetLightOffState();
        }
    }

    public class LevelFinish : AbstractAction
    {
        public override void DoAction(float duration)
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene ("EndOfDemoScene");
        }
    }
}
