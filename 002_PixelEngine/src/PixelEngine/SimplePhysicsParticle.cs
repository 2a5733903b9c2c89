/*
 * Gives each particle a starting velocity of DX/DY plus a jitter scaled by VelocityRand. On each
 * update it applies gravity, moves the particle and bounces it off a floor at BaseY, with the
 * restitution factors scaling the velocity after each bounce.
 */
using System;
using PixelEngine.Image;
using Microsoft.Xna.Framework;

namespace PixelEngine
{
	public class SimplePhysicsParticle: PixParticleType
	{

		private float dx;
		private float dy;
		private float velocityRand = 0;
		private float gravity;
		/// <summary>
		/// The MaxValue default keeps the floor out of reach until BaseY is set.
		/// </summary>
		private float baseY = float.MaxValue;

		public SimplePhysicsParticle()
		{
			// By default a bounce keeps half the vertical speed and all the horizontal speed.
			this.YRestitution = 0.5f;
			this.XRestitution = 1f;
		}
		
		public float DX {
			get { return dx; }
			set { dx = value; }
		}

		public float DY {
			get { return dy; }
			set { dy = value; }
		}

		public float VelocityRand {
			get { return velocityRand; }
			set { velocityRand = value; }
		}

		public float Gravity {
			get { return gravity; }
			set { gravity = value; }
		}

		public float BaseY {
			get { return baseY; }
			set { baseY = value; }
		}

		private float yRestitution;
		public float YRestitution {
			get { return yRestitution; }
			set { yRestitution = value; }
		}

		private float xRestitution;
		public float XRestitution {
			get { return xRestitution; }
			set { xRestitution = value; }
		}

		public override void InitParticle(PixParticle particle)
		{
			base.InitParticle(particle);
			particle.DX += dx - velocityRand/2f + PixGameBase.Random.Next() * velocityRand;
			particle.DY += dy - velocityRand/2f + PixGameBase.Random.Next() * velocityRand;
		}
		
		public override bool UpdateParticle(PixParticle particle, float secondsElapsed)
		{
			// Velocity changes before position, so the move uses the velocity that already
			// includes gravity.
			particle.DY += gravity * secondsElapsed;
			particle.X += particle.DX * secondsElapsed;
			particle.Y += particle.DY * secondsElapsed;
			
			// Y grows toward the floor, so crossing BaseY means the particle is snapped back onto
			// it and DY flips sign. For example, DY 10 with YRestitution 0.5 becomes -5.
			if(particle.Y > baseY) {
				particle.Y = baseY;
				particle.DY = -particle.DY*YRestitution;
				particle.DX *= XRestitution;
			}

			return true;
		}

	}
}
