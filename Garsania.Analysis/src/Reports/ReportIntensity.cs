/*
 * Maps a value to an integer intensity from 0 to 4, checking thresholds from the highest down.
 */
namespace Garsania.Analysis.Reports
{
  public static class ReportIntensity
  {
      /// <summary>
      /// Intensity is in range [0, 4], overflow max-values.
      /// </summary>
      public static int Calculate(double value)
      {
          // The bounds above 0.3 are strict: 5 gives 2 and 1 gives 1, while 0.3 itself gives 1.
          if (value > 15)
          {
              return 4;
          }
          if (value > 5)
          {
              return 3;
          }
          if (value > 1)
          {
              return 2;
          }
          if (value >= 0.3)
          {
              return 1;
          }

          return 0;
      }
  }
}
