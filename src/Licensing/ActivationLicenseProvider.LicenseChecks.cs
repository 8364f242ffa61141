/*
 * Runs periodic license-session checks and the policy applied when a check fails. LocalCheck and
 * RemoteLicense each hold a license id, payload, session Guid and maximum age. They build a
 * request from a tag byte, the id, a fresh random nonce, the session Guid and the payload, send it
 * through PayloadCipher.Exchange or a WCF ICipherService channel, and refresh lastVerified only
 * when the reply echoes that nonce. When lastVerified is older than maxAgeSeconds, the check
 * records SessionExpired in the host context, stops its timer, invalidates the context and applies
 * the message and termination policy. RemoteLicense instances share a static registry whose bulk
 * operations lock on the dictionary itself.
 */
#pragma warning disable 1591

namespace Licensing
{
	using System;
	using System.ComponentModel;
#pragma warning disable 1591
	internal partial class ActivationLicenseProvider
	: LicenseProvider
	{
		private partial class StaticState
		{
			/// <summary>
			/// Runs once before StaticState is first used, so SyncRoot is non-null from the first
			/// access on.
			/// </summary>
			static StaticState()
			{
				initialized = false;
				SyncRoot = new object();
			}
		}

		internal class LocalCheck
		{
			/// <summary>
			/// Static slot for the active check; StopTimer resets it to null.
			/// </summary>
			internal static ActivationLicenseProvider.LocalCheck Current;
			private ulong licenseId;

			private byte[] payload;

			private int maxAgeSeconds;

			private string cipherKey;

			private DateTime lastVerified;

			private Guid sessionId;

			private int toleranceSeconds;

			private ActivationLicenseProvider.LicenseSettings options;

			internal System.Threading.Timer CheckTimer;

			/// <summary>
			/// AllowFeatureP gates the message and AllowFeatureE gates disabling the window and
			/// terminating. For example, P true and E false only shows ExpiredText. P false and E
			/// true terminates without a message or a delayed-exit timer. With both set, the timer
			/// and window disabling happen before ShowMessage and termination after it.
			/// </summary>
			internal static void ApplyPolicy(LicenseSettings settings)
			{
				if (settings.AllowFeatureP)
				{
					string message = settings.ExpiredText;
					if (settings.AllowFeatureE)
					{
						if (DelayedExit)
						{
							// Fires ReminderScheduler.Shutdown after ExitDelay milliseconds, then
							// every 30000 ms. The handle is kept in the static field so Shutdown
							// can dispose it.
							ReminderScheduler.TimerHandle = new System.Threading.Timer(new System.Threading.TimerCallback(new ReminderScheduler().Shutdown), null, ExitDelay, 30000);
						}
						try
						{
							// Failures here are swallowed so the message and termination still
							// run.
							EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
						}
						catch
						{
						}
					}
					ShowMessage(message);
				}
				if (settings.AllowFeatureE)
				{
					try
					{
						TerminateProcess(GetCurrentProcess(), 1);
					}
					catch
					{
					}
				}
			}

			/// <summary>
			/// lastVerified starts at construction time, so without a successful check the session
			/// expires maxAgeSeconds after the object is built.
			/// </summary>
			public LocalCheck(ulong licenseId, byte[] payload, Guid sessionId, int maxAgeSeconds, string cipherKey, int toleranceSeconds, LicenseSettings options)
			{
				this.licenseId = licenseId;
				this.payload = payload;
				this.sessionId = sessionId;
				this.maxAgeSeconds = maxAgeSeconds;
				this.cipherKey = cipherKey;
				this.toleranceSeconds = toleranceSeconds;
				this.options = options;
				lastVerified = System.DateTime.Now;
			}

			public void StopTimer()
			{
				if (CheckTimer != null)
				{
					try
					{
						// Change(-1, -1) stops further callbacks before disposal; Current is
						// cleared even when no timer exists.
						CheckTimer.Change(-1, -1);
						CheckTimer.Dispose();
						CheckTimer = null;
					}
					catch
					{
					}
				}
				Current = null;
			}

			/// <summary>
			/// Timer callback; state is ignored and toleranceSeconds is not read. The age test
			/// comes first. For example, with maxAgeSeconds 300 and a last success 301 s ago, it
			/// takes the expiry path and sends no request.
			/// </summary>
			internal void CheckExpiry(object state)
			{
				if ((System.DateTime.Now - lastVerified).TotalSeconds > (double)maxAgeSeconds)
				{
					// In deferred mode the action is only left pending. Otherwise the two
					// environment-kind tests run independently and save the action where each
					// applies.
					if (HostAccess.Context.Get().IsDeferred)
					{
						HostAccess.Context.Get().PendingAction = LicenseAction.ActionCode.SessionExpired;
					}
					else
					{
						if (HostAccess.Context.Get().GetEnvironmentKind() == EnvironmentInfo.EnvironmentKind.HDD)
						{
							HostAccess.Context.Get().SaveToDisk(LicenseAction.ActionCode.SessionExpired);
						}
						if (HostAccess.Context.Get().GetEnvironmentKind() == EnvironmentInfo.EnvironmentKind.ExternalAssembly)
						{
							HostAccess.Context.Get().SaveToAssembly(LicenseAction.ActionCode.SessionExpired);
						}
					}
					// Stopping the timer first prevents more callbacks. ApplyPolicy comes last
					// because it may end the process.
					StopTimer();
					HostAccess.Context.Invalidate();
					ApplyPolicy(options);
					return;
				}
				try
				{
					byte[] idBytes = BitConverter.GetBytes(licenseId);
					System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create();
					byte[] nonce = new byte[8];
					random.GetBytes(nonce);
					// Layout: byte 0 is the tag, bytes 1–8 the licenseId in BitConverter's machine
					// byte order, 9–16 the nonce, 17–32 the session Guid, and 33 onward the
					// payload. A 10-byte payload gives a 43-byte request.
					byte[] request = new byte[33 + payload.Length];
					request[0] = (byte)1;
					Array.Copy(idBytes, 0, request, 1, 8);
					Array.Copy(nonce, 0, request, 9, 8);
					Array.Copy(sessionId.ToByteArray(), 0, request, 17, 16);
					Array.Copy(payload, 0, request, 33, payload.Length);
					PayloadCipher cipher = new PayloadCipher(cipherKey);
					byte[] response = cipher.Exchange(request);
					if (response != null && response.Length >= 8)
					{
						byte[] decrypted = new byte[0];
						// The reply is decrypted in CBC mode with the provider's static
						// EncryptionKey and EncryptionIV.
						System.Security.Cryptography.SymmetricAlgorithm algorithm = CipherFactory.AesProvider.Create();
						algorithm.Mode = System.Security.Cryptography.CipherMode.CBC;
						System.Security.Cryptography.ICryptoTransform decryptor = algorithm.CreateDecryptor(ActivationLicenseProvider.EncryptionKey, ActivationLicenseProvider.EncryptionIV);
						System.IO.MemoryStream output = new System.IO.MemoryStream();
						System.Security.Cryptography.CryptoStream cryptoStream = new System.Security.Cryptography.CryptoStream(output, decryptor, System.Security.Cryptography.CryptoStreamMode.Write);
						cryptoStream.Write(response, 0, response.Length);
						cryptoStream.FlushFinalBlock();
						decrypted = output.ToArray();
						output.Close();
						cryptoStream.Close();
						// It counts as success only if the plaintext is exactly the 8 nonce bytes.
						// Because the nonce is new on every call, an earlier reply cannot match.
						// Any failure or exception leaves lastVerified unchanged, so expiry draws
						// nearer.
						if (decrypted != null && decrypted.Length == 8 && ActivationLicenseProvider.BytesEqual(decrypted, nonce, 0, 0, 8))
						{
							lastVerified = System.DateTime.Now;
						}
					}
				}
				catch
				{
				}
			}
		}

		internal class RemoteLicense
		{
			private ulong licenseId;

			private byte[] payload;

			private int maxAgeSeconds;

			private string cipherKey;

			private DateTime lastVerified;

			private Guid sessionId;

			private int toleranceSeconds;

			private ICipherService channel;

			private ActivationLicenseProvider.LicenseSettings options;

			/// <summary>
			/// Shared by all instances, keyed by string; StopAll, StopOne, DisposeAll, Remove,
			/// Clear, SyncAll and SyncOne lock on this dictionary.
			/// </summary>
			private static System.Collections.Generic.Dictionary<string, ActivationLicenseProvider.RemoteLicense> registry = new System.Collections.Generic.Dictionary<string, ActivationLicenseProvider.RemoteLicense>();

			private System.ServiceModel.ChannelFactory<ICipherService> channelFactory;

			internal System.ServiceModel.NetTcpBinding Binding;

			internal System.Net.NetworkCredential Credential;

			internal string ServiceAddress;

			internal string ClientId;

			/// <summary>
			/// True while Connect runs, so Sync calls arriving meanwhile return at once.
			/// </summary>
			private bool connecting;

			internal System.Threading.Timer HeartbeatTimer;

			private static void RaisePolicy(ActivationLicenseProvider.LicenseSettings settings)
			{
				ActivationLicenseProvider.LocalCheck.ApplyPolicy(settings);
			}

			/// <summary>
			/// Stops every heartbeat timer but keeps the entries and their channels.
			/// </summary>
			internal static void StopAll()
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					// The Enter overload with ref lockTaken makes the finally block call Exit only
					// when the lock was acquired.
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					foreach (System.Collections.Generic.KeyValuePair<string, RemoteLicense> entry in registry)
					{
						entry.Value.StopHeartbeat();
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			internal static void StopOne(string key)
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					if (registry.ContainsKey(key))
					{
						registry[key].StopHeartbeat();
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			internal static int CountSessions()
			{
				return (registry.Count);
			}

			/// <summary>
			/// Closes each channel before emptying the registry.
			/// </summary>
			internal static void DisposeAll()
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					foreach (System.Collections.Generic.KeyValuePair<string, RemoteLicense> entry in registry)
					{
						entry.Value.CloseChannel();
					}
					registry.Clear();
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			/// <summary>
			/// A missing key does nothing; an existing entry has its channel closed before removal.
			/// </summary>
			internal static void Remove(string key)
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					if (registry.ContainsKey(key))
					{
						registry[key].CloseChannel();
						registry.Remove(key);
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			/// <summary>
			/// Drops the entries without closing their channels or stopping their timers.
			/// </summary>
			internal static void Clear()
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					registry.Clear();
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			/// <summary>
			/// Dictionary.Add throws ArgumentException when the key is already present.
			/// </summary>
			internal static void Register(string key, RemoteLicense license)
			{
				registry.Add(key, license);
			}

			public RemoteLicense(ulong licenseId, byte[] payload, Guid sessionId, int maxAgeSeconds, string cipherKey, int toleranceSeconds, LicenseSettings options, ICipherService channel, System.ServiceModel.ChannelFactory<ICipherService> channelFactory)
			{
				// A new Guid string per instance; Sync passes it to HostAccess.Context.Unregister
				// on expiry.
				ClientId = System.Guid.NewGuid().ToString();
				this.licenseId = licenseId;
				this.payload = payload;
				this.sessionId = sessionId;
				this.maxAgeSeconds = maxAgeSeconds;
				this.cipherKey = cipherKey;
				this.toleranceSeconds = toleranceSeconds;
				this.options = options;
				this.channel = channel;
				lastVerified = System.DateTime.Now;
				this.channelFactory = channelFactory;
			}

			public void StopHeartbeat()
			{
				if (HeartbeatTimer != null)
				{
					try
					{
						HeartbeatTimer.Change(-1, -1);
						HeartbeatTimer.Dispose();
						HeartbeatTimer = null;
					}
					catch
					{
					}
				}
			}

			/// <summary>
			/// A faulted channel is aborted instead of closed, and a failed Close also leads to
			/// Abort. Both finally blocks null the channel, so the next Sync reconnects.
			/// </summary>
			internal void CloseChannel()
			{
				System.ServiceModel.Channels.IChannel communication = null;
				try
				{
					try
					{
						if (channel != null)
						{
							communication = (System.ServiceModel.Channels.IChannel)channel;
							if (communication.State != System.ServiceModel.CommunicationState.Faulted)
							{
								communication.Close();
							}
							else
							{
								communication.Abort();
							}
						}
					}
					catch
					{
						if (communication != null)
						{
							communication.Abort();
						}
					}
					finally
					{
						channel = null;
					}
				}
				catch
				{
				}
				finally
				{
					channel = null;
				}
			}

			/// <summary>
			/// It first tries the existing factory. If that throws, it builds a new factory from
			/// Binding, ServiceAddress and Credential and keeps it. If that fails too, the error is
			/// swallowed and channel stays null; connecting is reset in every case.
			/// </summary>
			internal void Connect()
			{
				connecting = true;
				try
				{
					channel = channelFactory.CreateChannel();
				}
				catch
				{
					try
					{
						System.ServiceModel.ChannelFactory<ICipherService> factory = new System.ServiceModel.ChannelFactory<ICipherService>(Binding, new System.ServiceModel.EndpointAddress(new System.Uri(ServiceAddress)));
						if (Credential != null)
						{
							factory.Credentials.Windows.ClientCredential = Credential;
						}
						channelFactory = factory;
						channel = channelFactory.CreateChannel();
					}
					catch
					{
					}
				}
				connecting = false;
			}

			/// <summary>
			/// Timer callback; the registry lock is held across every entry's Sync, including its
			/// network call.
			/// </summary>
			internal static void SyncAll(object state)
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					foreach (System.Collections.Generic.KeyValuePair<string, RemoteLicense> entry in registry)
					{
						entry.Value.Sync(state);
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			internal static void SyncOne(object state, string key)
			{
				bool lockTaken = false;
				System.Collections.Generic.Dictionary<string, RemoteLicense> lockObject = null;
				try
				{
					System.Threading.Monitor.Enter(lockObject = registry, ref lockTaken);
					if (registry.ContainsKey(key))
					{
						registry[key].Sync(state);
					}
				}
				finally
				{
					if (lockTaken)
					{
						System.Threading.Monitor.Exit(lockObject);
					}
				}
			}

			/// <summary>
			/// Flow: skip while connecting, connect if there is no channel, send a request, accept
			/// only a signed reply echoing the nonce and session, then run the age test.
			/// </summary>
			internal void Sync(object state)
			{
				if (connecting)
				{
					return;
				}
				if (channel == null)
				{
					Connect();
				}
				if (channel != null)
				{
					try
					{
						byte[] idBytes = BitConverter.GetBytes(licenseId);
						System.Security.Cryptography.RandomNumberGenerator random = System.Security.Cryptography.RandomNumberGenerator.Create();
						byte[] nonce = new byte[8];
						random.GetBytes(nonce);
						byte[] request = new byte[33 + payload.Length];
						// Tag 2 only when state is a boxed true; null or anything else gives tag
						// 1.
						if (state is System.Boolean && (System.Boolean)state)
						{
							request[0] = 2;
						}
						else
						{
							request[0] = 1;
						}
						Array.Copy(idBytes, 0, request, 1, 8);
						Array.Copy(nonce, 0, request, 9, 8);
						Array.Copy(sessionId.ToByteArray(), 0, request, 17, 16);
						Array.Copy(payload, 0, request, 33, payload.Length);
						byte[] response = channel.Verify(request);
						if (response != null && response.Length >= 8)
						{
							byte[] signed = response;
							// Only replies accepted by LicenseSettings.VerifyResponse are parsed.
							if (LicenseSettings.VerifyResponse(signed))
							{
								System.IO.MemoryStream stream = new System.IO.MemoryStream(signed);
								System.IO.BinaryReader reader = new System.IO.BinaryReader(stream);
								stream.Position = 0;
								// Format: an Int32 length prefix, that many signature bytes, then
								// the body. For example, a 100-byte reply with a 64-byte signature
								// leaves a body of 100 - 4 - 64 = 32 bytes.
								byte[] signature = reader.ReadBytes(reader.ReadInt32());
								byte[] body = reader.ReadBytes((int)(stream.Length - 4 - signature.Length));
								reader.Close();
								// Body bytes 0–7 must equal the nonce and bytes 8–23 the session
								// Guid.
								if (ActivationLicenseProvider.BytesEqual(nonce, body, 0, 0, 8) && ActivationLicenseProvider.BytesEqual(sessionId.ToByteArray(), body, 0, 8, 16))
								{
									lastVerified = System.DateTime.Now;
								}
							}
						}
					}
					catch
					{
						// Any exception discards the channel and reconnects at once, so the next
						// tick uses a fresh channel.
						try
						{
							CloseChannel();
						}
						catch
						{
						}
						try
						{
							Connect();
						}
						catch
						{
						}
					}
				}
				// Runs on every call, even after a success, when it finds nothing to do.
				if ((System.DateTime.Now - lastVerified).TotalSeconds > maxAgeSeconds)
				{
					if (HostAccess.Context.Get().IsDeferred)
					{
						HostAccess.Context.Get().PendingAction = LicenseAction.ActionCode.SessionExpired;
					}
					else
					{
						if (HostAccess.Context.Get().GetEnvironmentKind() == EnvironmentInfo.EnvironmentKind.HDD)
						{
							HostAccess.Context.Get().SaveToDisk(LicenseAction.ActionCode.SessionExpired);
						}
						if (HostAccess.Context.Get().GetEnvironmentKind() == EnvironmentInfo.EnvironmentKind.ExternalAssembly)
						{
							HostAccess.Context.Get().SaveToAssembly(LicenseAction.ActionCode.SessionExpired);
						}
					}
					// The heartbeat stops before the client is unregistered and the context
					// invalidated; RaisePolicy comes last because it may terminate.
					StopHeartbeat();
					HostAccess.Context.Unregister(ClientId);
					HostAccess.Context.Invalidate();
					RaisePolicy(options);
				}
			}
		}

		/// <summary>
		/// Counter object: Attempts is compared with Limit in AssemblyWatcher.OnPoll.
		/// </summary>
		private class RetryState
		{
			internal int Attempts;

			internal int Limit;
		}

		private class AssemblyWatcher
		{
			internal static AssemblyWatcher Instance;
			internal System.Threading.Timer PollTimer;
			private bool counted;

			internal RetryState Retry;

			private ActivationLicenseProvider.LicenseSettings options;

			private System.Reflection.Assembly assembly;

			public AssemblyWatcher(ActivationLicenseProvider.LicenseSettings options, System.Reflection.Assembly assembly)
			{
				this.assembly = assembly;
				this.options = options;
			}

			public void Release()
			{
				if (PollTimer != null)
				{
					PollTimer.Dispose();
				}
				Instance = null;
			}

			/// <summary>
			/// Works once: the first callback disposes the poll timer, and each watcher adds at
			/// most one attempt through the counted flag. With AllowFeatureB and Limit 3, the
			/// callback that raises Attempts to 3 triggers. Without AllowFeatureB, any attempt
			/// triggers. Exceptions in the policy are swallowed.
			/// </summary>
			internal void OnPoll(object state)
			{
				try
				{
					PollTimer.Dispose();
				}
				catch
				{
				}
				if (!counted)
				{
					Retry.Attempts++;
					counted = true;
				}
				try
				{
					if ((options.AllowFeatureB && Retry.Limit <= Retry.Attempts) || (!options.AllowFeatureB && Retry.Attempts > 0))
					{
						// AllowLogging selects UsageLimitLogged over UsageLimitReached. The saves
						// below store whatever GetAction returns after this call.
						if (options != null && options.AllowLogging)
						{
							HostAccess.Context.Get().SetAction(LicenseAction.ActionCode.UsageLimitLogged);
						}
						else
						{
							HostAccess.Context.Get().SetAction(LicenseAction.ActionCode.UsageLimitReached);
						}
						if (HostAccess.Context.Get().GetEnvironmentKind() == EnvironmentInfo.EnvironmentKind.HDD)
						{
							HostAccess.Context.Get().SaveToDisk(HostAccess.Context.Get().GetAction());
						}
						if (HostAccess.Context.Get().GetEnvironmentKind() == EnvironmentInfo.EnvironmentKind.ExternalAssembly)
						{
							HostAccess.Context.Get().SaveToAssembly(HostAccess.Context.Get().GetAction());
						}
						// AllowFeatureJ gates the message, which here shows HelpUrl. AllowFeatureE
						// then disables the window and terminates, in the same order as
						// ApplyPolicy.
						if (options.AllowFeatureJ)
						{
							if (options.AllowFeatureE)
							{
								if (DelayedExit)
								{
									ReminderScheduler.TimerHandle = new System.Threading.Timer(new System.Threading.TimerCallback(new ReminderScheduler().Shutdown), null, ExitDelay, 30000);
								}
								try
								{
									EnableWindow(System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle, false);
								}
								catch
								{
								}
							}
							string message = options.HelpUrl;
							ShowMessage(message);
						}
						if (options.AllowFeatureE)
						{
							try
							{
								TerminateProcess(GetCurrentProcess(), 1);
							}
							catch
							{
							}
						}
					}
				}
				catch
				{
				}
			}
		}

		private class ReminderScheduler
		{
			internal static System.Threading.Timer TimerHandle;

			/// <summary>
			/// The static timer is disposed first so it does not fire again, then the current
			/// process ends with exit code 1.
			/// </summary>
			internal void Shutdown(object state)
			{
				TimerHandle.Dispose();
				try
				{
					TerminateProcess(GetCurrentProcess(), 1);
				}
				catch
				{
				}
			}
		}

		private partial class ExpiryCheck
		{
			internal static ExpiryCheck Current;
			internal System.Threading.Timer ExpiryTimer;
			private bool counted;

			private ActivationLicenseProvider.LicenseSettings options;

			internal RetryState RetryState;

			private ActivationLicenseProvider.CheckPolicy policy;

			private System.Type guardedType;

			private byte[] key;

			private byte[] iv;

			/// <summary>
			/// The empty arrays are overwritten at once, so key and iv hold exactly the arrays
			/// passed in, null included.
			/// </summary>
			public ExpiryCheck(ActivationLicenseProvider.LicenseSettings options, ActivationLicenseProvider.CheckPolicy policy, System.Type guardedType, byte[] key, byte[] iv)
			{
				this.key = new byte[0];
				this.iv = new byte[0];
				this.options = options;
				this.policy = policy;
				this.guardedType = guardedType;
				this.key = key;
				this.iv = iv;
			}

			/// <summary>
			/// Disposes the timer if one exists and clears the static slot, even when there was no
			/// timer.
			/// </summary>
			public void Release()
			{
				if (ExpiryTimer != null)
				{
					ExpiryTimer.Dispose();
				}
				Current = null;
			}
		}
	}
}
#pragma warning restore 1591
