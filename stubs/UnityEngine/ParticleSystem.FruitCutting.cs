// Stand-in for Unity's ParticleSystem main module: the start colour as plain state, written through to the system.
namespace UnityEngine
{
    public partial class ParticleSystem
    {
        private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);

        public MainModule main => new MainModule(this);

        public struct MainModule
        {
            private readonly ParticleSystem m_System;

            internal MainModule(ParticleSystem system) { m_System = system; }

            public MinMaxGradient startColor
            {
                get => m_System.m_StartColor;
                set => m_System.m_StartColor = value;
            }
        }

        public struct MinMaxGradient
        {
            public Color color { get; set; }

            public MinMaxGradient(Color color) { this.color = color; }

            public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
        }
    }
}
