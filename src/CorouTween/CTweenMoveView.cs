/*
 * Builds an editor-configured move tween that drives this object's transform.position from its
 * current value to Points[1], which can instead be taken from SecondAnchor's world position.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Isometric.Extentions;
using Math = System.Math;

namespace CorouTween
{
    public class CTweenMoveView : CTweenView<Vector3>
    {
        [SerializeField] private Transform SecondAnchor;

        public override CTween<Vector3> GetTween(float? time = null)
        {
            // A missing or near-zero time falls back to the inherited Time.
            if (!time.HasValue || time.Value.NearTo(0f))
                time = Time;
            if (SecondAnchor)
                Points[1] = SecondAnchor.position;

            return new CTweenVector3(() => transform.position, point => transform.position = point, Points[1], time.Value);
        }
        
        [SerializeField] private Vector3[] Points = new Vector3[2];
        
        public void Reset()
        {
            // Does nothing in play mode. In the editor it sets both points to the current position
            // and then shifts Points[1] by 10 units along +X.
            if (Application.isPlaying)
                return;

            for (int i = 0; i < Points.Length; i++)
            {
                Points[i] = transform.position;
            }
            
            Points[1] += Vector3.right * 10;
        }
    }
}
