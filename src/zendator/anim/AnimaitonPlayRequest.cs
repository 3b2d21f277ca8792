/*
 * Concrete animation play request; all its fields and JSON handling come from
 * AnimaitonPlayRequestBase.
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
    public class AnimaitonPlayRequest : AnimaitonPlayRequestBase
    {
    }

}
