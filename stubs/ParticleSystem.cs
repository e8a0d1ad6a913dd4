// Stand-in for UnityEngine.ParticleSystem (the Unity engine): holds the start size and colour; no particles are made.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		float startSize = 1f;
		Color startColor = Color.white;

		/// <summary>A handle on this system; its setters write through to the system.</summary>
		public MainModule main { get { return new MainModule(this); } }

		public struct MainModule
		{
			readonly ParticleSystem system;

			internal MainModule(ParticleSystem system)
			{
				this.system = system;
			}

			public MinMaxCurve startSize
			{
				get { return system.startSize; }
				set { system.startSize = value.constant; }
			}

			public MinMaxGradient startColor
			{
				get { return system.startColor; }
				set { system.startColor = value.color; }
			}
		}

		/// <summary>A size value; only the constant form is used.</summary>
		public struct MinMaxCurve
		{
			public MinMaxCurve(float constant)
			{
				this.constant = constant;
			}

			public float constant { get; set; }

			public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
		}

		/// <summary>A colour value; only the single-colour form is used.</summary>
		public struct MinMaxGradient
		{
			public MinMaxGradient(Color color)
			{
				this.color = color;
			}

			public Color color { get; set; }

			public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
		}
	}
}
