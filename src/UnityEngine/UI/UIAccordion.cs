using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
namespace UnityEngine.UI
{
  /// <summary>
  /// Children toggle through one ToggleGroup, and the container resizes to fit its vertical layout.
  /// </summary>
  [RequireComponent(typeof(ToggleGroup))]
  [RequireComponent(typeof(ContentSizeFitter))]
  [RequireComponent(typeof(VerticalLayoutGroup))]
  public class UIAccordion : MonoBehaviour{

    [SerializeField]
    private Transition m_Transition;
    /// <summary>
    /// In seconds; used when transition is Tween.
    /// </summary>
    [SerializeField] 
    private float m_TransitionDuration = 0.3f;

    /// <summary>
    /// Transition modes supported by the accordion.
    /// </summary>
    public enum Transition
    {
      /// <summary>
      /// No Transition is applied.
      /// </summary>
      Instant,
      /// <summary>
      /// The transition is animated with a tween.
      /// </summary>
      Tween
    }

    public Transition transition
    {
      get { return m_Transition; }
      set { m_Transition = value; }
    }

    /// <summary>
    /// This is how long in seconds the transition of
    /// the accordion should take.
    /// </summary>
    public float transitionDuration
    {
      get { return m_TransitionDuration; }
      set { m_TransitionDuration = value; }
    }

    /// <summary>
    /// Only stored here; nothing in this class reads it.
    /// </summary>
    private Transform m_activeAccrodionElement;
    public Transform activeAccrodionElement {
      get
      {
        return this.m_activeAccrodionElement;
      }set
      {
        this.m_activeAccrodionElement = value;
      }
    }

  }
}
