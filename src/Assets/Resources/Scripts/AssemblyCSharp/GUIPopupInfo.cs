using System;
using UnityEngine;

namespace AssemblyCSharp
{
  /// <summary>
  /// Popup Information, Affects only popups, when multiple, when
  /// a new popup appears, old ones will be animated to pop back.
  /// </summary>
  [Serializable]
  public class GUIPopupInfo
  {
    /// <summary>
    /// Gets or sets the group.
    /// when popup happen with group == i, it will dismiss
    /// all popups currenntly happening with group != i. (however 
    /// it DOSNT mean previously popped up stuff with same group will
    /// be dismissed as well.
    /// </summary>
    /// <value>
    /// The group.
    /// </value>
    public int Group = 0;
    
    /// <summary>
    /// Gets or sets the pop animation.
    /// </summary>
    /// <value>
    /// The pop animation.
    /// </value>
    public GUIAnimationInfo PopAnimation = new GUIAnimationInfo(GUIAnimationType.ApearAnimation);

    /// <summary>
    /// Gets or sets the pop back animation.
    /// </summary>
    /// <value>
    /// The pop back animation.
    /// </value>
    public GUIAnimationInfo PopBackAnimation = new GUIAnimationInfo(GUIAnimationType.DisapearAnimation);
   
    
    /// <summary>
    /// Gets or sets the display time how much after pop back starts, only works 
    /// for PopupWindows, GUIPopupBase should use DisplayAndDismissAfter!
    /// </summary>
    /// <value>
    /// The display time.
    /// </value>
    public float DisplayTime = float.MaxValue;

  }
}
