// Stand-in for the Unity engine: renderers, camera, light, canvas group, animator and particles, with no drawing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class Material
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material ownMaterial;

        public Material material => ownMaterial ??= new Material();
    }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Light : Behaviour
    {
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>
        /// A disabled Camera component still counts in this stub, while Unity's Camera.main returns
        /// only enabled cameras.
        /// </summary>
        public static Camera main => Engine.objects.Where(o => o.activeInHierarchy && o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    /// <summary>
    /// Holds the triggers set on it; no clips play.
    /// </summary>
    public class Animator : Behaviour
    {
        HashSet<string> triggers = new HashSet<string>();

        public void SetTrigger(string name) => triggers.Add(name);

        public void ResetTrigger(string name) => triggers.Remove(name);

        public bool GetBool(string name) => triggers.Contains(name);
    }

    /// <summary>
    /// Keeps the particles it is given; nothing moves them.
    /// </summary>
    public class ParticleSystem : Component
    {
        List<Particle> particles = new List<Particle>();
        float shapeLength;
        bool emitting;

        public bool isPlaying { get; private set; }
        public ShapeModule shape => new ShapeModule { system = this };
        public EmissionModule emission => new EmissionModule { system = this };

        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public void Emit(int count)
        {
            for (int i = 0; i < count; i++)
            {
                particles.Add(new Particle { position = transform.position });
            }
        }

        public int GetParticles(Particle[] buffer)
        {
            int count = System.Math.Min(particles.Count, buffer.Length);
            particles.CopyTo(0, buffer, 0, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size) => particles = buffer.Take(size).ToList();

        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
        }

        public struct ShapeModule
        {
            internal ParticleSystem system;

            public float length
            {
                get => system.shapeLength;
                set => system.shapeLength = value;
            }
        }

        public struct EmissionModule
        {
            internal ParticleSystem system;

            public bool enabled
            {
                get => system.emitting;
                set => system.emitting = value;
            }
        }
    }
}
