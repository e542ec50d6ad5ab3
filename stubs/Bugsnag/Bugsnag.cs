// Stand-in for the Bugsnag crash reporter (BugsnagUnity.Bugsnag). It keeps the latest breadcrumbs,
// as the reporter does to attach them to a crash report, and writes each one to standard output.
// No report is ever sent.
using System;
using System.Collections.Generic;

namespace BugsnagUnity
{
    public static class Bugsnag
    {
        private const int kMaxBreadcrumbs = 25;

        private static readonly Queue<string> _breadcrumbs = new Queue<string>();

        public static void LeaveBreadcrumb(string message, BreadcrumbType type)
        {
            string line = "Bugsnag breadcrumb (" + type + "): " + message;
            lock (_breadcrumbs)
            {
                _breadcrumbs.Enqueue(line);
                while (_breadcrumbs.Count > kMaxBreadcrumbs)
                    _breadcrumbs.Dequeue();
            }
            Console.Out.WriteLine(line);
            Console.Out.Flush();
        }
    }
}
