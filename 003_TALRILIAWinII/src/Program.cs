/*
 * Runs the TALRILIAWinII main form's message loop on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace TALRILIAWinII
{
  static class Program
  {
    [STAThread]
    static void Main()
    {
      Application.Run(new TALRILIAWinII());
    }
  }
}
