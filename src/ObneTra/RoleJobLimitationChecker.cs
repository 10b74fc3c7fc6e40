/*
 * Converts between job values and a job bit mask in which job value n is bit n-1.
 */
using System.Collections.Generic;

namespace ObneTra
{
    class RoleJobLimitationChecker
    {
        public RoleJobLimitationChecker()
        {
        }

        public static bool check(RoleJob job, int limitation)
        {
            // Subtraction binds tighter than the shift, so this is 1 << (job - 1): job value 3
            // gives 4, so it matches a limitation with bit 2 set.
            int part = 1 << (int)job - 1;
            if ((part & limitation) != 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Maps each of the five listed jobs to its limitation value and anything else to
        /// RJL_Unknown.
        /// </summary>
        public static RoleJobLimitation convert(RoleJob job)
        {
            switch (job)
            {
                case RoleJob.RJ_Frigate:
                    return RoleJobLimitation.RJL_Frigate;
                case RoleJob.RJ_Assault:
                    return RoleJobLimitation.RJL_Assault;
                case RoleJob.RJ_Sniper:
                    return RoleJobLimitation.RJL_Sniper;
                case RoleJob.RJ_Ghost:
                    return RoleJobLimitation.RJL_Ghost;
                case RoleJob.RJ_Oracle:
                    return RoleJobLimitation.RJL_Oracle;
                default:
                    return RoleJobLimitation.RJL_Unknown;
            }
        }

        /// <summary>
        /// Lists the set bits 0 to 4 as job numbers 1 to 5, each followed by a semicolon; e.g. 5
        /// (binary 101) gives "1;3;", 0 gives an empty string, and higher bits are ignored.
        /// </summary>
        public static string convert(int limitation)
        {
            List<int> vJobs = new List<int>();
            
            for (int i = 0; i < 5; i++)
            {
                int nFlag = 1 << i;
                if ((nFlag & limitation) != 0)
                {
                    vJobs.Add(i + 1);
                }
            }

            string limit = string.Empty;
            foreach (int nJob in vJobs)
            {
                limit += nJob.ToString();
                limit += ";";
            }

            return limit;
        }
    }
}
