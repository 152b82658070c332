// Stand-in for Unity's rendering data: materials, renderers, particle systems, gradients and the
// URP volume with its Bloom override. Nothing is drawn; the values are kept for the scripts and the
// host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Material : Object
    {
        public Material(string name) { this.name = name; }
    }

    public class MeshRenderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public struct GradientColorKey
    {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
        public override string ToString() => $"{color}@{time}";
    }

    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    public class Gradient
    {
        /// <summary>
        /// The colorKeys and alphaKeys setters keep the caller's array itself, so later edits to
        /// that array change this gradient, whereas Unity copies keys into the gradient when they
        /// are set; SetKeys below does make copies.
        /// </summary>
        public GradientColorKey[] colorKeys { get; set; } = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys { get; set; } = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys)
        {
            this.colorKeys = colorKeys.ToArray();
            this.alphaKeys = alphaKeys.ToArray();
        }
        public override string ToString() => "[" + string.Join(", ", colorKeys) + "]";
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        /// <summary>How many particles Emit has made, for the host to read.</summary>
        public int emitted;
        public Vector3 lastEmitPosition;
        float simulationSpeed = 1, startLifetime = 5, startSize = 1;
        bool colorEnabled;
        MinMaxGradient color;

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void Emit(EmitParams emitParams, int count) { emitted += count; lastEmitPosition = emitParams.position; }

        public MainModule main => new MainModule(this);
        public ColorOverLifetimeModule colorOverLifetime => new ColorOverLifetimeModule(this);

        public struct EmitParams
        {
            public Vector3 position { get; set; }
        }

        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public float simulationSpeed { get => ps.simulationSpeed; set => ps.simulationSpeed = value; }
            public float startLifetime { get => ps.startLifetime; set => ps.startLifetime = value; }
            public float startSize { get => ps.startSize; set => ps.startSize = value; }
            public override string ToString() => $"simulationSpeed={simulationSpeed:0.##} startLifetime={startLifetime:0.##} startSize={startSize:0.##}";
        }

        public struct ColorOverLifetimeModule
        {
            readonly ParticleSystem ps;
            internal ColorOverLifetimeModule(ParticleSystem ps) { this.ps = ps; }
            public bool enabled { get => ps.colorEnabled; set => ps.colorEnabled = value; }
            public MinMaxGradient color { get => ps.color; set => ps.color = value; }
            public override string ToString() => enabled ? ps.color.gradient?.ToString() : "off";
        }

        public struct MinMaxGradient
        {
            public Gradient gradient { get; set; }
            public MinMaxGradient(Gradient gradient) { this.gradient = gradient; }
        }
    }
}

namespace UnityEngine.Rendering
{
    /// <summary>Only named by ChangePage's `using static`.</summary>
    public class DebugUI { }

    public class VolumeComponent { }

    public class VolumeParameter<T>
    {
        public T value;
        public VolumeParameter(T value) { this.value = value; }
        public override string ToString() => value.ToString();
    }

    public class VolumeProfile
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();
        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }
        public override string ToString() => string.Join(", ", components);
    }

    public class Volume : Behaviour
    {
        public VolumeProfile profile = new VolumeProfile();
    }
}

namespace UnityEngine.Rendering.Universal
{
    public class Bloom : VolumeComponent
    {
        public VolumeParameter<float> intensity = new VolumeParameter<float>(0);
        public VolumeParameter<float> threshold = new VolumeParameter<float>(0.9f);
        public override string ToString() => $"Bloom(intensity={intensity.value:0.##}, threshold={threshold.value:0.##})";
    }
}
