/*
 * Collects the colliders, rigidbodies, CorgiControllers and BehaviorTrees under laneToSearch and
 * turns them on or off together as one lane. Start defers SeekColls through Invoke. This leaves
 * time for LaneManager.Start to set setInitalState on the start lane before the flag is read.
 * SeekColls freezes each non-kinematic body it finds and disables each controller and tree, then
 * calls SetLane with setInitalState. Later, LaneManager calls SetLane with true only for the
 * finder whose laneNumber matches the new lane.
 */
using MoreMountains.CorgiEngine;
using System.Collections.Generic;
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace zendator
{
    public class LaneColliderFinder : MonoBehaviour
    {
        public GameObject laneToSearch;
        public List<Collider2D> cList;
        public List<Rigidbody2D> nonKinematicRigids = new List<Rigidbody2D>(), otherRigids = new List<Rigidbody2D>();
        public List<CorgiController> enemies = new List<CorgiController>();

        public List<BehaviorTree> behavior = new List<BehaviorTree>();
        public bool setInitalState;
        public int laneNumber;

        void Start()
        {
            Invoke("SeekColls", 0f);
        }

        public void SeekColls()
        {
            // cList and nonKinematicRigids are rebuilt on each call. otherRigids, enemies and
            // behavior are appended to instead, so repeated calls list the same components again.
            cList = new List<Collider2D>();
            nonKinematicRigids = new List<Rigidbody2D>();

            var boxes = laneToSearch.GetComponentsInChildren<BoxCollider2D>();
            foreach (var box in boxes)
            {
                cList.Add(box);
            }

            var polygons = laneToSearch.GetComponentsInChildren<PolygonCollider2D>();
            foreach (var polygon in polygons)
            {
                cList.Add(polygon);
            }

            var edges = laneToSearch.GetComponentsInChildren<EdgeCollider2D>();
            foreach (var edge in edges)
            {
                cList.Add(edge);
            }

            var rigids = laneToSearch.GetComponentsInChildren<Rigidbody2D>();
            foreach (var body in rigids)
            {
                // Only bodies that start non-kinematic are recorded for later toggling. Their
                // velocity is zeroed when they are frozen, so no motion carries over when the lane
                // is enabled.
                if (!body.isKinematic)
                {
                    nonKinematicRigids.Add(body);
                    body.isKinematic = true;
                    body.velocity = Vector2.zero;
                    continue;
                }
                otherRigids.Add(body);
            }

            var enms = laneToSearch.GetComponentsInChildren<CorgiController>();
            foreach (var itm in enms)
            {
                this.enemies.Add(itm);
                itm.enabled = false;
            }

            var behv = laneToSearch.GetComponentsInChildren<BehaviorTree>();
            foreach (var itm in behv)
            {
                this.behavior.Add(itm);
                itm.enabled = false;
            }

            print("LanesLoded");

            SetLane(
                setInitalState
            );
        }

        public void SetLane(bool state)
        {
            foreach (var itm in cList)
            {
                // Skips components destroyed since SeekColls ran, because Unity's overloaded ==
                // treats destroyed objects as null.
                if (itm == null)
                {
                    continue;
                }
                itm.enabled = state;
            }

            //reapply velocity and stuff
            foreach (var r in nonKinematicRigids)
            {
                if (r == null)
                {
                    continue;
                }
                // An enabled lane makes its recorded bodies dynamic again, and a disabled lane
                // makes them kinematic. Velocity is not restored.
                r.isKinematic = !state;
            }

            //reapply ais
            foreach (var e in enemies)
            {
                if (e == null)
                {
                    continue;
                }
                e.enabled = state;
            }

            //reapply ais
            foreach (var b in behavior)
            {
                if (b == null)
                {
                    continue;
                }
                b.enabled = state;
            }
        }

        public void EnableLane()
        {
            SetLane(true);
        }

        public void DisableLane()
        {
            SetLane(false);
        }
    }
}
