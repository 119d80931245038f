// Stand-in for the cloud recognition server and the visit receiver, neither of which is to be had
// here. It listens on the localhost address given as its argument (http://localhost:5080/ by
// default). POST /api/appear/add recognises the posted face with the program's own FaceBank over a
// folder of its own ("cloud" beside this program), adding new faces; any other POST path prints
// the visit's fields and answers 200.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;
using SmartEye;

namespace StubServer
{
    static class StubServer
    {
        static FaceBank bank;

        static void Main(string[] args)
        {
            string prefix = args.Length > 0 ? args[0] : "http://localhost:5080/";
            Program.saveDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cloud") + Path.DirectorySeparatorChar;
            bank = new FaceBank();
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Listening on " + prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                int status = 200;
                string reply;
                try
                {
                    reply = Answer(context.Request, ref status);
                }
                catch (Exception e)
                {
                    status = 400;
                    reply = e.Message;
                }
                byte[] body = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        static string Answer(HttpListenerRequest request, ref int status)
        {
            Dictionary<string, string> form;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                form = reader.ReadToEnd().Split('&').Select(pair => pair.Split(new[] { '=' }, 2))
                    .ToDictionary(pair => WebUtility.UrlDecode(pair[0]), pair => pair.Length > 1 ? WebUtility.UrlDecode(pair[1]) : "");

            if (request.Url.AbsolutePath != "/api/appear/add")
            {
                Console.WriteLine("Visit at " + request.Url.AbsolutePath + ": " + string.Join(", ", form.Select(pair => pair.Key + "=" + pair.Value)));
                return "";
            }
            Func<string, string> field = name => form.ContainsKey(name) ? form[name] : "";
            if (field("email") == "" || field("secretkey") == "")
            {
                status = 401;
                return "email and secretkey are needed";
            }
            Facial f;
            using (var memory = new MemoryStream(Convert.FromBase64String(form["imageBase64"])))
            using (var face = new Bitmap(memory))
                f = bank.Recognize(face, false, true);
            Person person = PersonMgr.GetPerson(f.personID);
            Console.WriteLine("Face: " + f.personID + " " + f.percent + "%");
            return new JObject
            {
                ["person_id"] = f.personID,
                ["fullName"] = person != null ? person.fullName : "Khách mới",
                ["percent"] = f.percent,
                ["elapsed"] = f.elapsedMilisecond,
                ["timeAppear"] = new JObject { ["$date"] = DateTimeOffset.Now.ToUnixTimeMilliseconds() },
            }.ToString();
        }
    }
}
