// Does the COM client's part: arguments are host, port, user, password, provider and command text.
using System;
using Licensing;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            KNmLiccd client = new KNmLiccd();
            client.Set_Appserver(args[0], args[1]);
            object dataOut;
            string error;
            int login = client.ProgramLogin(new object[] { args[2], args[3] }, out dataOut, out error);
            Console.WriteLine("ProgramLogin: " + login + " " + error);
            if (login == 1) return 1;

            Midas.IAppServer server = client;
            int recsOut;
            // DBNull.Value means no parameters; the tests expect it to reach the service as a
            // one-element array holding an empty string.
            object parameters = DBNull.Value, ownerData = null;
            object records = server.AS_GetRecords(args[4], -1, out recsOut, 0, args[5], ref parameters, ref ownerData);
            Console.WriteLine("AS_GetRecords: " + records + " RecsOut " + recsOut);
            client.Dispose();
            return 0;
        }
    }
}
