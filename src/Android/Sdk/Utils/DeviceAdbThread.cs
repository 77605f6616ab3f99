using Android.Sdk;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using NortaRia.Interface;

namespace Android.Sdk.Utils
{
    /// <summary>
    ///Класс для постановки на очередь команд устройства ADB.<br/>
    ///Но не от лица пользователя, а внутрисистемных команд.
    /// </summary>
    public class DeviceAdbThread
    {
        private readonly Random Rnd = new();
        private readonly object sync = new();
        private readonly ConcurrentDictionary<string, ConcurrentQueue<AdbMessage>> Tasks = new();
        private readonly ConcurrentDictionary<string, ConcurrentDictionary<int, AdbAnswer>> Answers = new();
        private readonly ConcurrentDictionary<string, Thread> Threads = new();
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public T Request<T>(IDevice dev, AdbMessage msg) => (T)GetAnswer(dev, SendMsg(dev, msg));

        /// <summary>
        /// Постановка команды на очередь. Возвращает присвоенный Id для данной команды
        /// </summary>
        /// <param name="dev">Устройство ADB</param>
        /// <param name="msg">Команда ADB</param>
        /// <returns>Id, присвоенный команде, или -1 при ошибке</returns>
        private int SendMsg(IDevice dev, AdbMessage msg)
        {
            try
            {
                // A null device gives a null key, which the dictionaries reject, so the catch
                // returns -1.
                var addressPort = (dev is null) ? null : dev.AddressPort;
                lock (sync)
                {
                    if (!Threads.ContainsKey(addressPort))
                    {
                        Tasks.TryAdd(addressPort, new());
                        Answers.TryAdd(addressPort, new());

                        Thread th = new(new ParameterizedThreadStart(InterruptableOperation))
                        {
                            Name = "Reader_" + addressPort,
                            IsBackground = true
                        };

                        if (Threads.TryAdd(addressPort, th))
                            th.Start(addressPort);
                    }

                    // Random ids are drawn under the lock until one is not pending for this
                    // device, so pending ids never collide per device.
                    SpinWait.SpinUntil(() =>
                    {
                        var pending = Answers[addressPort];
                        int id;
                        msg.Id = id = Rnd.Next();
                        return !pending.ContainsKey(id);
                    });

                    // The answer slot must exist before the command is queued, because the worker
                    // looks it up by id right after running it.
                    Answers[addressPort].TryAdd(msg.Id, new(msg.Id));

                    Tasks[addressPort].Enqueue(msg);
                }
            }
            catch (Exception)
            {
                return -1;
            }

            return msg.Id;
        }

        /// <summary>
        /// Ждёт ответа от команды касательно данного устройства.<br/>
        /// После получения ответа удаляет его из списка ожидающих.
        /// </summary>
        /// <param name="dev">Устройство ADB</param>
        /// <param name="id">Присвоенный ответу Id</param>
        /// <returns>Результат команды или null при ошибке</returns>
        private object GetAnswer(IDevice dev, int id)
        {
            try
            {
                var addressPort = (dev is null) ? null : dev.AddressPort;
                var answers = Answers[addressPort];

                var answer = answers[id];
                answer.Event.WaitOne();

                while (!answers.TryRemove(id, out answer))
                    Thread.SpinWait(100);

                answer.Event.Close();
                return answer.Result;
            }
            catch (Exception)
            {
                // Any failure, such as an id that is not pending for this device, returns null.
                return null;
            }
        }

        /// <summary>
        /// Проверяет, есть ли в очередях для данного девайса команды.<br/>
        /// Если очереди пусты, удаляет очереди и поток данного девайса.
        /// </summary>
        /// <param name="addressPort">Адрес порта ADB</param>
        /// <returns>True - очереди пусты и удалены, False - в очередях ещё есть команды</returns>
        private bool TryRelease(string addressPort)
        {
            lock (sync)
            {
                // Checked and removed under the same lock SendMsg uses, so no command can be
                // queued between the check and the removal. Answers stays non-empty until
                // GetAnswer has taken every result.
                if (!Tasks[addressPort].IsEmpty || !Answers[addressPort].IsEmpty)
                    return false;

                SpinWait spin = default;
                while (!Tasks.TryRemove(addressPort, out _))
                    spin.SpinOnce();
                while (!Answers.TryRemove(addressPort, out _))
                    spin.SpinOnce();
                while (!Threads.TryRemove(addressPort, out _))
                    spin.SpinOnce();

                return true;
            }
        }

        /// <summary>
        /// Функция, с которой поток для очередей запускается.
        /// </summary>
        /// <param name="a">Адрес порта ADB</param>
        private void InterruptableOperation(object state)
        {
            var addressPort = state as string;

            if (addressPort == null)
                throw new ArgumentException();

            // The worker holds on to its own queue and answer map. After release, the next SendMsg
            // for this address creates new ones and a new thread.
            var tasks = Tasks[addressPort];

            var answers = Answers[addressPort];

            DateTime start = DateTime.Now;

            while (true)
            {
                Thread.Sleep(20);

                if (tasks.TryDequeue(out AdbMessage message))
                {
                    object result;

                    try
                    {
                        result = message.Action.Invoke();
                    }
                    catch (Exception e)
                    {
                        // A thrown exception becomes the command's result instead of stopping the
                        // worker.
                        result = e;
                    }

                    answers[message.Id].SetResult(result);

                    start = DateTime.Now;
                }
                else if (DateTime.Now - start > new TimeSpan(0, 5, 0) && TryRelease(addressPort))
                {
                    return;
                }
            }
        }
    }
}
