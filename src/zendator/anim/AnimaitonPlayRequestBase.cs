/*
 * Holds one animation play request (setAnimation flag, loop flag, animation and track) and
 * converts it to and from a JSON object string with uFrame.Json. Serialize writes all four keys,
 * and Deserialize reads them back by the same key names.
 */
using zendator.anim;
using uFrame.Json;
using uFrame.MVVM;
using uFrame.MVVM.Services;
using uFrame.Attributes;
using uFrame.MVVM.ViewModels;
using UnityEngine;

namespace zendator.anim
{
    /// <summary>
    /// This class represents a data object for the AnimaitonPlayRequest item.
    /// </summary>
    public class AnimaitonPlayRequestBase 
    {
        private bool _setAnimation;
        
        private bool _loop;
        
        private CharacterAnimationTypes _animation;
        
        private int _track;
        
        public bool setAnimation
        {
            get { return _setAnimation; }
            set { _setAnimation = value; }
        }
        
        public bool loop
        {
            get { return _loop; }
            set { _loop = value; }
        }
        
        public CharacterAnimationTypes animation
        {
            get { return _animation; }
            set { _animation = value; }
        }
        
        public int track
        {
            get { return _track; }
            set { _track = value; }
        }

        public virtual string Serialize()
        {
            var result = new JSONClass();
            result.Add("setAnimation", new JSONData(setAnimation));
            result.Add("loop", new JSONData(loop));
            // The enum is written as its integer value, and Deserialize casts that number back to
            // CharacterAnimationTypes.
            result.Add("animation", new JSONData((int)animation));
            result.Add("track", new JSONData(track));
            return result.ToString();
        }

        public virtual void Deserialize(string json)
        {
            var result = JSON.Parse(json);
            // A missing setAnimation, loop or track key leaves that property at its current value.
            if (result["setAnimation"] != null)
            {
                setAnimation = result["setAnimation"].AsBool;
            }
            if (result["loop"] != null)
            {
                loop = result["loop"].AsBool;
            }
            animation = (CharacterAnimationTypes)result["animation"].AsInt;
            if (result["track"] != null)
            {
                track = result["track"].AsInt;
            }
        }
    }
}
