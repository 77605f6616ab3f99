/*
 * Defines an internal two-member enum, implicitly numbered 0 and 1.
 */
namespace App.Licensing
{
  internal enum LicenseLimit
  {
    Trial_Days,
    Runtime_Minutes,
  }
}
