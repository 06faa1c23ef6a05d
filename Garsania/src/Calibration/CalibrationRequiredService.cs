/*
 * Decides whether the automatic calibration is due, based on whole days since
 * Program.AppSettings.LastAutoCalibrationUtc. It returns Required when no date is stored or more
 * than 90 days have passed, RequiredSoon after more than 60 days, and NotRequired otherwise. It
 * also reports the day counts through out parameters.
 */
using System;
using Garsania.Settings;

namespace Garsania.Calibration
{
    public static class CalibrationRequiredService
    {
        public enum Result
        {
            NotRequired,
            RequiredSoon,
            Required,
        }

        /// <summary>
        /// The settings argument is not read, and the date comes from Program.AppSettings. Example:
        /// 75 days gives daysSinceLast 75, daysUntilRequired 15 and RequiredSoon. 91 days gives
        /// Required with daysUntilRequired left null. Exactly 90 days gives 0 days left and
        /// RequiredSoon.
        /// </summary>
        public static Result IsCalibrationRequired(AppSettings settings, out int? daysSinceLast, out int? daysUntilRequired)
        {
            daysSinceLast = null;
            daysUntilRequired = null;

            // No date? Requred
            if (!Program.AppSettings.LastAutoCalibrationUtc.HasValue)
            {
                return Result.Required;
            }

            // Floor counts only whole elapsed days, so 60.9 days counts as 60.
            var days = (int)Math.Floor((DateTime.UtcNow - Program.AppSettings.LastAutoCalibrationUtc.Value).TotalDays);
            daysSinceLast = days;

            // More than 90 days? Requred
            if (days > 90)
            {
                return Result.Required;
            }

            // More than 60 days? Soon
            daysSinceLast = days;
            daysUntilRequired = 90 - days;
            if (days > 60)
            {
                return Result.RequiredSoon;
            }

            return Result.NotRequired;
        }
    }
}
