/*
 * Implements the MT19937 Mersenne Twister. The constructor seeds a 624-word state, gen_number
 * twists the whole state, genrand_int32 tempers one word per call, and rand maps the result into
 * an inclusive integer range. The first draw triggers gen_number through the gn flag.
 */
using System;

namespace MT19937
{
    public class MT
    {

        /* Period parameters */
        const ulong N =             624;
        const ulong M =             397;
        const ulong MATRIX_A =      0x9908b0df;   // constant vector a 
        const ulong UPPER_MASK =    0x80000000; // most significant w-r bits 
        const ulong LOWER_MASK =	0x7fffffff; // least significant r bits 
        ulong[] mt = new ulong[N]; // the array for the state vector  
        ulong mti;
        const uint DEFAULT_SEED = 5489;
        bool gn;
        public MT(ulong seed = DEFAULT_SEED)
        {
            // Only the low 32 bits of the seed are used; ulong holds 64 bits, so each state word
            // is masked back to 32 bits.
            mt[0] = seed & 0xffffffff;

            for (ulong mti = 1; mti < N; mti++)
            {
                mt[mti] = (1812433253 * (mt[mti - 1] ^ (mt[mti - 1] >> 30)) + mti);
                mt[mti] &= 0xffffffff;
            }
        }

        protected void gen_number()
        {

            gn = true;
            ulong kk;
            ulong y = 0;
            ulong[] mag01 = new ulong[2];
            mag01[0] = 0x0;
            mag01[1] = MATRIX_A;

            for (kk = 0; kk < N - M; kk++)
            {
                y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
                mt[kk] = mt[kk + M] ^ (y >> 1) ^ mag01[y & 0x1];
            }

            for (; kk < N - 1; kk++)
            {
                y = (mt[kk] & UPPER_MASK) | (mt[kk + 1] & LOWER_MASK);
                mt[kk] = mt[kk - (N - M)] ^ (y >> 1) ^ mag01[y & 0x1];
            }

            y = (mt[N - 1] & UPPER_MASK) | (mt[0] & LOWER_MASK);
            mt[N - 1] = mt[M - 1] ^ (y >> 1) ^ mag01[y & 0x1];
        }

        protected ulong genrand_int32()
        {

            if (!gn)
                gen_number();

            // The tempering shifts and masks spread the bits of the raw state word before it is
            // returned.
            var y = mt[mti++];

            y ^= ((y >> 11));
            y ^= ((y << 7) & 0x9d2c5680);
            y ^= ((y << 15) & 0xefc60000);
            y ^= ((y >> 18));

            if (mti >= N)
                mti = 0;

            return y;
        }

        public int rand(int lo, int hi)
        {

            // hi - lo + 1 counts both ends: rand(0, 99) takes the value modulo 100 and adds 0.
            return (Math.Abs((int)genrand_int32() % (hi - lo + 1))) + lo;
        }
    }

}
