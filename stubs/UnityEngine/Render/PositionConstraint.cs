// Stand-in for UnityEngine.Animations.PositionConstraint (Unity is not available here): while active, after each
// frame's Update it puts its object at the weighted position of its sources plus translationOffset.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine.Animations
{
    public struct ConstraintSource
    {
        public Transform sourceTransform { get; set; }
        public float weight { get; set; }
    }

    public class PositionConstraint : Behaviour
    {
        static readonly List<PositionConstraint> all = new List<PositionConstraint>();
        List<ConstraintSource> sources = new List<ConstraintSource>();

        public PositionConstraint() { all.Add(this); }

        public bool constraintActive { get; set; }
        public Vector3 translationOffset { get; set; }

        public int AddSource(ConstraintSource source)
        {
            sources.Add(source);
            return sources.Count - 1;
        }

        [ModuleInitializer]
        internal static void Hook()
        {
            EngineLoop.AfterUpdate += Apply;
            EngineLoop.SceneReset += all.Clear;
        }

        static void Apply()
        {
            all.RemoveAll(c => c == null);
            foreach (var c in all)
            {
                if (!c.constraintActive || !c.enabled || !c.gameObject.activeInHierarchy) continue;
                Vector3 sum = Vector3.zero;
                float weights = 0;
                foreach (var s in c.sources)
                {
                    sum += s.sourceTransform.position * s.weight;
                    weights += s.weight;
                }
                if (weights > 0) c.transform.position = sum / weights + c.translationOffset;
            }
        }
    }
}
