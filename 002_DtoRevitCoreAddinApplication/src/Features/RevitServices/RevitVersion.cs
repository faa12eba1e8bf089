/*
 * Wraps the running Revit's version number and decides whether a version string from elsewhere is
 * no newer than it. Instances are made only through CurrentRevit.
 */
using System;
using System.Text.RegularExpressions;

namespace Dto.Revit.Core.Addin.Application.Features.RevitServices
{
    public sealed class RevitVersion
    {
        private readonly int versionNumber;

        private readonly string versionName;

        private RevitVersion(
            int versionNumber,
            string versionName)
        {
            this.versionNumber = versionNumber;
            this.versionName = versionName;
        }

        public static RevitVersion CurrentRevit(
            string versionNumber,
            string versionName = "")
        {
            // A non-integer such as "2022.1" throws ArgumentException.
            if (int.TryParse(versionNumber, out int version))
            {
                return new RevitVersion(version, versionName);
            }

            throw new ArgumentException("versionNumber is not a number", nameof(versionNumber));
        }

        public bool IsCompatible(string versionNumberToCompare)
        {
            if (string.IsNullOrWhiteSpace(versionNumberToCompare))
            {
                return false;
            }

            const string numberPattern = @"\d+";
            // Exactly one run of digits is required: "R2021" gives 2021, while "2021.1" has two
            // runs and is rejected.
            var matchedText = Regex.Matches(versionNumberToCompare, numberPattern);
            if (matchedText.Count != 1)
            {
                return false;
            }

            // A digit run too large for int fails TryParse and gives false. Otherwise Revit 2022
            // accepts 2022 and below and rejects 2023.
            return int.TryParse(matchedText[0].Value, out int versionToCompare) &&
                   !(versionNumber < versionToCompare);
        }
    }
}
