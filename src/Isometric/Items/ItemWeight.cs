/*
 * Serializable inspector data with no selection logic. ObjectWithWeight pairs an item number with
 * a float weight, and BonusItemGroup holds a list of these with one chance value. The Odin
 * attributes only box the fields and label them in Russian.
 */
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Isometric.Items
{
    [System.Serializable, HideMonoScript]
    public class ObjectWithWeight
    {
        [BoxGroup("Main", true, false, 0, ShowLabel = false), LabelText("Номер предмета")]
        public int itemID;

        [BoxGroup("Main", true, false, 0, ShowLabel = false), LabelText("Вес")]
        public float weight;
    }

    [System.Serializable, HideMonoScript]
    public class BonusItemGroup
    {
        [BoxGroup("Main", true, false, 0, ShowLabel = false), LabelText("Бонусный предмет")]
        public List<ObjectWithWeight> bonusItems;

        [BoxGroup("Main", true, false, 0, ShowLabel = false), LabelText("Шанс")]
        public float chance;
    }
}
