/*
 * Base for components that expose a serialized ease, loop type and time, and lazily build one
 * tween from them, tracking it only by its ID.
 */
using System;
using UnityEngine;

using Sirenix.OdinInspector;
namespace CorouTween{

    public abstract class CTweenView<T> : MonoBehaviour{

        [SerializeField, EnumPaging] protected CTweenEase     Ease;
        [SerializeField, EnumPaging] protected CTweenLoop     Loop;
        [SerializeField]             protected float          Time = 1;
        public abstract CTween<T> GetTween(float? time = null);
        Guid ID;
        /// <summary>
        /// Looks the tween up by its stored ID. When the lookup fails, a fresh tween is built with
        /// Ease and Loop applied and its ID is stored, so any read, including IsTweening, can
        /// create one.
        /// </summary>
        public CTween CurrentTween{
            get{
                if (CTween.GetTween(ID, out var tween)){
                    return tween;
                }
                var t = GetTween();
                t.SetEase(Ease).SetLoopType(Loop);
                ID = t.ID;
                return t;
            }
        }

		bool IsTweening => CurrentTween.IsTweening;
		[ButtonGroup("Buttons")]
        [DisableIf("IsTweening")]
		[HideInEditorMode]
        public void Play(){
            CurrentTween.Play();
        }
    }
}
