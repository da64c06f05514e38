// Stand-in for UnityEngine.ParticleSystem: stores the emitter settings and whether it was played; no
// particles are simulated. ShapeModule is a handle onto its system, as in Unity.
namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        private Vector3 shapeBox = Vector3.one;

        public struct ShapeModule
        {
            private readonly ParticleSystem system;

            internal ShapeModule(ParticleSystem system)
            {
                this.system = system;
            }

            public Vector3 box
            {
                get { return system.shapeBox; }
                set { system.shapeBox = value; }
            }
        }

        public ShapeModule shape => new ShapeModule(this);

        public float emissionRate { get; set; } = 10f;

        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }
    }
}
