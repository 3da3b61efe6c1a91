// Stand-in for the game's script hook (namespace GTA): the Script base class the heists derive
// from, and ScriptDomain, the runner that loads scripts/ThePayday.dll, gives every script its own
// thread, lets one run at a time each frame and hands on key presses, as the hook does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace GTA
{
    public abstract class Script
    {
        public event EventHandler Tick;
        public event KeyEventHandler KeyDown;
        public int Interval { get; set; }

        /// <summary>Hands control back at once; the script resumes on the first frame at which ms of game time have passed.</summary>
        public static void Wait(int ms)
        {
            ScriptDomain.Current?.Yield(ms);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        internal void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
        internal void RaiseKeyDown(KeyEventArgs e) => KeyDown?.Invoke(this, e);
        internal void Unload() => Dispose(true);
    }

    /// <summary>One script on its own thread. Only the runner or this thread runs at any time.</summary>
    internal class ScriptThread
    {
        class Stop : Exception { }

        readonly Type type;
        readonly SemaphoreSlim go = new SemaphoreSlim(0), done = new SemaphoreSlim(0);
        readonly Queue<KeyEventArgs> keys = new Queue<KeyEventArgs>();
        int resumeAt, nextTick;
        bool stopping;
        public Script Script;
        public bool Ended;

        public ScriptThread(Type type)
        {
            this.type = type;
            new Thread(Run) { IsBackground = true, Name = type.Name }.Start();
        }

        void Run()
        {
            go.Wait();
            ScriptDomain.Current = this;
            try
            {
                Script = (Script)Activator.CreateInstance(type, true);
                while (true)
                {
                    Yield(0);
                    while (keys.Count > 0) Script.RaiseKeyDown(keys.Dequeue());
                    if (Game.GameTime >= nextTick)
                    {
                        nextTick = Game.GameTime + Script.Interval;
                        Script.RaiseTick();
                    }
                }
            }
            catch (Stop) { }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                ScriptDomain.Print("error", type.Name + " stopped: " + e);
            }
            Ended = true;
            done.Release();
        }

        public void Yield(int ms)
        {
            resumeAt = Game.GameTime + ms;
            done.Release();
            go.Wait();
            if (stopping) throw new Stop();
        }

        public void Key(KeyEventArgs e) => keys.Enqueue(e);

        /// <summary>Runs the script until it hands control back, if its wait is over.</summary>
        public void Resume()
        {
            if (Ended || Game.GameTime < resumeAt) return;
            go.Release();
            done.Wait();
        }

        public void End()
        {
            if (Ended) return;
            stopping = true;
            go.Release();
            done.Wait();
        }
    }

    /// <summary>Loads the scripts, runs them frame by frame and unloads them.</summary>
    public class ScriptDomain
    {
        [ThreadStatic] internal static ScriptThread Current;
        /// <summary>Where every tagged line goes.</summary>
        public static TextWriter Out = Console.Out;
        /// <summary>Where Game.GetUserInput takes its answer from.</summary>
        public static Func<string> ReadLine = Console.ReadLine;
        public const int FrameTime = 33;

        readonly List<ScriptThread> threads = new List<ScriptThread>();

        public static void Print(string tag, string text) => Out.WriteLine("[" + tag + "] " + text);

        /// <summary>Starts a new world and makes every Script subclass in the assembly, public or not.</summary>
        public ScriptDomain(string assemblyPath)
        {
            World.Reset();
            var assembly = Assembly.LoadFrom(assemblyPath);
            foreach (var type in assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Script)) && !t.IsAbstract))
            {
                var thread = new ScriptThread(type);
                threads.Add(thread);
                thread.Resume();
            }
        }

        public void Frame()
        {
            Game.BeginFrame();
            foreach (var t in threads) t.Resume();
            Game.EndFrame();
        }

        public void KeyDown(Keys key)
        {
            foreach (var t in threads) t.Key(new KeyEventArgs(key));
        }

        public void Unload()
        {
            foreach (var t in threads)
            {
                t.End();
                try { t.Script?.Unload(); }
                catch (Exception e) { Print("error", t.Script.GetType().Name + " dispose: " + e); }
            }
            threads.Clear();
        }
    }
}
