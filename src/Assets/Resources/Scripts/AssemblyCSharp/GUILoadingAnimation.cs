/*
 * Draws an image that spins around its own center: Update turns real time into an angle, and OnGUI
 * rotates the GUI matrix by that angle around Position.center, draws the image, then restores the
 * saved matrix.
 */
using UnityEngine;

namespace AssemblyCSharp
{
  public class GUILoadingAnimation : GUIImage
  {
    public GUILoadingAnimation(PrivotiaApplicationBase app, string name, string drawableName)
      : base(app, name, drawableName, true)
    {
      SpinRate = 2f;
    }

    public float SpinRate
    {
      set;
      get;
    }

    float Current;
    float Angle = 0;
    public override void Collapse(float x, float y)
    {
      base.Collapse(x, y);
    }
    protected override void OnGUI()
    {
      // Store the current matrix so we can restore it at the end
      Matrix4x4 matrixBackup = GLRenderer.matrix;
      Vector2 center = Position.center;
      // Rotate around the center

      GUIUtility.RotateAroundPivot(Angle, center);

      base.OnGUI();
      // Restore the matrix
      GLRenderer.matrix = matrixBackup;
    }

    public override void OnLayout(Rect newPosition)
    {
      base.OnLayout(newPosition);
    }

    protected override void Update()
    {
      base.Update();
      // SpinRate counts full turns per second: at the default of 2, ten seconds of real time give
      // 7200 degrees.
      float current = Time.realtimeSinceStartup * SpinRate;

      Current = current;
      
      Angle = 360 * Current;
    }
  }
}
