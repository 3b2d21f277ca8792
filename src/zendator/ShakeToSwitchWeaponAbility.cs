/*
 * Cycles the character's weapon on each shake input while the ability is permitted. Initialization
 * queues push, then drone unless drones are disabled, then any extras, and equips the weapon at
 * the head. Change rotates the queue and skips drone while drones are disabled. UpdateWep
 * announces the head, gets its prefab from ShakeInput and equips it. The last choice is also
 * stored in static fields shared by all instances.
 */
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using System;
using System.Collections;
using System.Collections.Generic;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Tools = MoreMountains.Tools;

namespace zendator
{
    public class ShakeToSwitchWeaponAbility : CharacterAbility
    {
        public SelectedWeapon weapon;
        


        Queue<SelectedWeapon> qShuffle;
        CharacterHandleWeapon _handleWeap;

        static bool _wasSet;
        static SelectedWeapon _setWepon;

        public WeaponType pushUsed;
        protected bool _droneAdded = false;
        List<SelectedWeapon> extra = new List<SelectedWeapon>();

        protected override void Initialization()
        {
            base.Initialization();
            Tools.Singleton<StrangeEventManager>.Instance.shakeInput.Subscribe(u => {
                if (!AbilityPermitted) { return; }

                Change(); });

            _handleWeap = GetComponent<CharacterHandleWeapon>();

            if (pushUsed != null)
            {
                Tools.Singleton<ShakeInput>.Instance.SetWeapon(pushUsed);
            }


            qShuffle = new Queue<SelectedWeapon>();
            qShuffle.Enqueue(SelectedWeapon.push);

            if (!DisableDroneManager._disabled)
            {
                qShuffle.Enqueue(SelectedWeapon.drone);
                _droneAdded = true;
            }

            if (_wasSet)
            {
                weapon = _setWepon;
            }

            // Extras are queued only here, so AddExtraWeapon has to be called before
            // Initialization for its weapon to join the rotation.
            foreach (var item in extra)
            {
                qShuffle.Enqueue(item);
            }

            UpdateWep();

        }

        public void AddExtraWeapon(SelectedWeapon w)
        {
            this.extra.Add(w);
        }
        void Change()
        {
            print("Change");
            AllWeps();
            var chan = qShuffle.Dequeue();
            qShuffle.Enqueue(chan);


            // After the rotation, a drone at the head is rotated past once more while drones are
            // disabled.
            if (DisableDroneManager._disabled && qShuffle.Peek() == SelectedWeapon.drone)
            {
                chan = qShuffle.Dequeue();
                qShuffle.Enqueue(chan);
            }

            UpdateWep();
        }


        void AllWeps()
        {
            // Adds drone to the back of the queue the first time drones are found enabled after
            // start.
            if (!DisableDroneManager._disabled && !_droneAdded)
            {
                _droneAdded = true;
                qShuffle.Enqueue(SelectedWeapon.drone);
            }
        }

        void UpdateWep()
        {
            Tools.Singleton<StrangeEventManager>.Instance.setWeapon.OnNext(qShuffle.Peek());
            var weaponType =Tools.Singleton<ShakeInput>.Instance.GetWeapon(qShuffle.Peek());
            this.weapon = weaponType.weapon;

            _handleWeap.ChangeWeapon(weaponType.prefab);

            _wasSet = true;
            _setWepon = weapon;
        }
    }
}
