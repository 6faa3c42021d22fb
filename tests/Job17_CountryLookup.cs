// Job 17: country lookup — GeoLocationHelper asks the IP service at its LINK_ON_IP_SERVICE setting
// (here a small server of the test's own on 127.0.0.1) and stores the country code as "zemlja".
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;
using UPrefs = UnityEngine.PlayerPrefs;

// A one-page HTTP server on 127.0.0.1 for the tests of jobs 17 and 18.
public sealed class LocalPage : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    public readonly string Url;
    public int Requests;
    public LocalPage(string body)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
        Url = "http://127.0.0.1:" + port + "/";
        listener.Prefixes.Add(Url); listener.Start();
        new Thread(() =>
        {
            try
            {
                while (listener.IsListening)
                {
                    var ctx = listener.GetContext(); Interlocked.Increment(ref Requests);
                    byte[] b = Encoding.UTF8.GetBytes(body);
                    ctx.Response.OutputStream.Write(b, 0, b.Length); ctx.Response.Close();
                }
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
    }
    public void Dispose() { listener.Close(); }
}

public class Job17_CountryLookup : World
{
    [Fact]
    public void Job17_CountryLookup_CountryCodeStoredAsZemlja()
    {
        Application.systemLanguage = SystemLanguage.English;
        using (var page = new LocalPage("{\"status\":\"success\",\"country\":\"Germany\",\"countryCode\":\"DE\"}"))
        {
            GeoLocationHelper.LINK_ON_IP_SERVICE = page.Url;
            var go = Obj("Geo");
            var geo = Add<GeoLocationHelper>(go);
            var apps = Add<CheckExternalApps>(go); apps.extApps = new CheckExternalApps.ExternalAppsFinal();
            go.SetActive(true);
            Assert.True(Engine.RunUntil(() => UPrefs.HasKey("zemlja"), 10));
            Assert.Equal("DE", UPrefs.GetString("zemlja"));
            Assert.Equal(GeoLocationHelper.DetectedCountry.GERMAN, geo.ReturnCountryForShare());

            // Once stored, a later start does not ask again.
            var again = Obj("Geo2"); Add<GeoLocationHelper>(again); again.SetActive(true);
            Engine.Frames(5);
            Assert.Equal(1, page.Requests);
        }
        Assert.Empty(Debug.errors);
    }
}
