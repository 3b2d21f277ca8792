/*
 * Keeps a designer-set array of Achievement objects and restores each one's saved state on Start
 * and on every enable. It also recomputes earned and possible reward-point totals. Progress
 * arrives by name through AddProgressToAchievement or SetProgressToAchievement, which find the
 * entry and let the Achievement decide whether it was just earned. If it was, they refresh the
 * totals, and they save that one achievement either way. Each achievement is stored with ES2 under
 * saveId plus a tag of its Name, so Name is also the save key.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using NaughtyAttributes;

namespace zendator {
    /// Singleton for the Achievement System 
    public class AchievementManager: PersistentSingleton<AchievementManager> {
        public Achievement[] Achievements; // Achievements to manage
        private const string saveId = "achievemnts";

        private int currentRewardPoints;
        private int potentialRewardPoints;

        /// <summary>
        /// Prefix for per-achievement keys: an achievement named Jump is stored as
        /// achievemnts?tag=Jump.
        /// </summary>
        protected string saveWithTag { get { return saveId + "?tag="; } }


        void Start() {
            if(Achievements == null)
                return;
            LoadAchivements();
            ValidateAchievements();
            UpdateRewardPointTotals();
        }

        void OnEnable() {
            if(Achievements == null)
                return;
            // Reruns the load, validate and total sequence on every enable; on first activation
            // Unity also calls Start itself, so the sequence runs twice.
            Start();
        }

        void LoadAchivements() {
            // Nothing loads unless the save file exists. loc tracks the array index next to
            // foreach so entries are replaced in place, and achievements with no saved tag keep
            // their inspector values.
            if(ES2.Exists(saveId)) {
                int loc = 0;
                foreach(var a in Achievements) {
                    if(!ES2.Exists(saveWithTag + a.Name)) {
                        loc++;
                        continue;
                    }
                    Achievement oa = Achievements[loc];
                    Achievements[loc] = ES2.Load<Achievement>(saveWithTag + a.Name);
                    print(a.Name + " " + Achievements[loc].currentProgress);
                    // The loaded object replaces the inspector instance in the array, so the icon
                    // references are carried over from the old one.
                    Achievements[loc].IconComplete = oa.IconComplete;
                    Achievements[loc].IconIncomplete = oa.IconIncomplete;
                    print("Load");
                    loc++;
                }
            }

        }

        void SaveAchivement(Achievement ach) {
            ES2.Save(ach, saveWithTag + ach.Name);
            print("AchSaved:-" + saveWithTag + ach.Name);
        }

        /// <summary>
        /// Only logs problems and keeps going. With duplicate names, GetAchievementByName returns
        /// just the first, and both share one save tag.
        /// </summary>
        void ValidateAchievements() {
            ArrayList names = new ArrayList();
            foreach(Achievement a in Achievements) {
                if(a.RewardPoints < 0)
                    Debug.LogError("AchievementManager::ValidateAchievements() - Achievement with negative RewardPoints! " + a.Name + " gives " + a.RewardPoints + " points!");
                if(names.Contains(a.Name))
                    Debug.LogError("AchievementManager::ValidateAchievements() - Duplicate achievement names! " + a.Name + " found more than once!");
                names.Add(a.Name); // append to our list
            }
        }

        Achievement GetAchievementByName(string achievementName) {
            return Achievements.FirstOrDefault((Achievement a) => (a.Name == achievementName));
        }

        /// <summary>
        /// Example: rewards of 10, 20 and 5 with only the first earned give current 10 and
        /// potential 35.
        /// </summary>
        void UpdateRewardPointTotals() {
            currentRewardPoints = 0;
            potentialRewardPoints = 0;
            foreach(Achievement a in Achievements) {
                if(a.Earned)
                    currentRewardPoints += a.RewardPoints;
                potentialRewardPoints += a.RewardPoints;
            }
        }

        void AchievementEarned() {
            UpdateRewardPointTotals();
        }

        /// Progress manipulation - Achievements of Set progress or Chenge progress 

        public void AddProgressToAchievement(string achievementName, float progressAmount) {
            if(Achievements == null)
                return;
            Achievement achievement = GetAchievementByName(achievementName);
            if(achievement == null) {
                Debug.LogWarning("AchievementManager::AddProgressToAchievement() - Trying to add progress to an achievemnet that doesn't exist: " + achievementName);
                return;
            }
            // A true result means the achievement was just earned: totals are refreshed and
            // achievementEarned subscribers receive it. Progress is saved in both cases.
            if(achievement.AddProgress(progressAmount)) {
                AchievementEarned();
                Singleton<StrangeEventManager>.Instance.achievementEarned.OnNext(achievement);
            }

            SaveAchivement(achievement);
        }

        public void SetProgressToAchievement(string achievementName, float newProgress) {
            Achievement achievement = GetAchievementByName(achievementName);
            if(achievement == null) {
                Debug.LogWarning("AchievementManager::SetProgressToAchievement() - Trying to add progress to an achievemnet that doesn't exist: " + achievementName);
                return;
            }
            // Works like adding progress, but publishes no achievementEarned event.
            if(achievement.SetProgress(newProgress)) {
                AchievementEarned();
            }
            SaveAchivement(achievement);
        }

        public List<Achievement> GetList() {
            // A new list over the same Achievement objects: reordering it leaves Achievements
            // untouched, but changing an entry does change it.
            return new List<Achievement>(Achievements);

        }
    }
}
