// Stand-in for the game's third-party noise utility: a 3D Perlin gradient noise of its own, with a
// permutation table shuffled from a fixed seed, mapped from [-1, 1] to [0, 1].
namespace Util
{
	public static class Noise
	{
		const uint Seed = 0x2545F491u;

		// 512 entries: the 256-entry permutation repeated, so indices up to 511 need no wrap.
		static readonly int[] perm = BuildPermutation(Seed);

		// The twelve edge directions of a cube.
		static readonly int[,] gradients =
		{
			{ 1, 1, 0 }, { -1, 1, 0 }, { 1, -1, 0 }, { -1, -1, 0 },
			{ 1, 0, 1 }, { -1, 0, 1 }, { 1, 0, -1 }, { -1, 0, -1 },
			{ 0, 1, 1 }, { 0, -1, 1 }, { 0, 1, -1 }, { 0, -1, -1 },
		};

		/// <summary>Smooth noise in 0..1 at a point; equal input gives equal output.</summary>
		public static float GetNoise(double x, double y, double z)
		{
			double n = Perlin(x, y, z);
			double mapped = (n + 1.0) * 0.5;
			if (mapped < 0.0) mapped = 0.0;
			if (mapped > 1.0) mapped = 1.0;
			return (float)mapped;
		}

		static double Perlin(double x, double y, double z)
		{
			double fx = System.Math.Floor(x);
			double fy = System.Math.Floor(y);
			double fz = System.Math.Floor(z);
			int X = (int)((long)fx & 255);
			int Y = (int)((long)fy & 255);
			int Z = (int)((long)fz & 255);
			x -= fx;
			y -= fy;
			z -= fz;

			double u = Fade(x);
			double v = Fade(y);
			double w = Fade(z);

			int a = perm[X] + Y;
			int aa = perm[a] + Z;
			int ab = perm[a + 1] + Z;
			int b = perm[X + 1] + Y;
			int ba = perm[b] + Z;
			int bb = perm[b + 1] + Z;

			double x0 = Lerp(u, Grad(perm[aa], x, y, z), Grad(perm[ba], x - 1, y, z));
			double x1 = Lerp(u, Grad(perm[ab], x, y - 1, z), Grad(perm[bb], x - 1, y - 1, z));
			double y0 = Lerp(v, x0, x1);

			double x2 = Lerp(u, Grad(perm[aa + 1], x, y, z - 1), Grad(perm[ba + 1], x - 1, y, z - 1));
			double x3 = Lerp(u, Grad(perm[ab + 1], x, y - 1, z - 1), Grad(perm[bb + 1], x - 1, y - 1, z - 1));
			double y1 = Lerp(v, x2, x3);

			return Lerp(w, y0, y1);
		}

		// 6t^5 - 15t^4 + 10t^3: zero first and second derivatives at the lattice points.
		static double Fade(double t)
		{
			return t * t * t * (t * (t * 6.0 - 15.0) + 10.0);
		}

		static double Lerp(double t, double a, double b)
		{
			return a + t * (b - a);
		}

		static double Grad(int hash, double x, double y, double z)
		{
			int g = hash % 12;
			return gradients[g, 0] * x + gradients[g, 1] * y + gradients[g, 2] * z;
		}

		static int[] BuildPermutation(uint seed)
		{
			var p = new int[256];
			for (int i = 0; i < 256; i++)
				p[i] = i;

			// Fisher-Yates shuffle driven by a xorshift32 generator.
			uint state = seed == 0 ? 1u : seed;
			for (int i = 255; i > 0; i--)
			{
				state ^= state << 13;
				state ^= state >> 17;
				state ^= state << 5;
				int j = (int)(state % (uint)(i + 1));
				int t = p[i];
				p[i] = p[j];
				p[j] = t;
			}

			var table = new int[512];
			for (int i = 0; i < 512; i++)
				table[i] = p[i & 255];
			return table;
		}
	}
}
