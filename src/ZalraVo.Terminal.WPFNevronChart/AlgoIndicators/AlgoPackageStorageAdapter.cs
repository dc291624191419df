/*
 * Mirrors an algo package storage into two dictionaries, packages by id and plugins by key, and
 * raises terminal-side events when they change. The constructor subscribes to the storage's
 * package and package-state streams. Each notification is passed through Invoke on the dispatcher
 * sync context, so the dictionaries are only written there, and the Packages and Plugins getters
 * check that context before returning them. A package add, update or remove first stores or drops
 * the converted package and raises AlgoPackageUpdated. MergePlugins then compares the old and new
 * plugin lists and raises AlgoPluginUpdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using ZalraVo.Algo.Core;
using ZalraVo.Algo.Core.Lib;
using ZalraVo.Algo.Domain;
using ZalraVo.Terminal.Common;
using ZalraVo.Terminal.Common.BusinessObjects;
using ZalraVo.Terminal.Common.Delegates;
using ZalraVo.Terminal.Common.Interfaces;
using ZalraVo.Terminal.AlgoCommon.Extensions;
using ZalraVo.Terminal.AlgoCommon.Infrastracture;
using ZalraVo.Algo.Core.Subscriptions;
using System.Timers;

namespace ZalraVo.Terminal.WPFNevronChart.AlgoIndicators
{
	public class AlgoPackageStorageAdapter : IAlgoPackageStorage, IDisposable
	{
		private readonly ISyncContext _dispatcherSyncContext;
		private readonly ZalraVo.Algo.Package.IPkgStorage _pkgStorageInternal;
		private IDisposable _packageUpdateSubscription;
		private IDisposable _packageStateUpdateSubscription;

		private readonly Dictionary<string, AlgoPackageInfo> _packages = new Dictionary<string, AlgoPackageInfo>();
		/// <summary>
		/// Keyed across all packages, so a plugin key listed by several packages is held once, and
		/// the last package update that listed it wins.
		/// </summary>
		private readonly Dictionary<AlgoPluginKey, AlgoPluginInfo> _plugins = new Dictionary<AlgoPluginKey, AlgoPluginInfo>();


		public event AlgoPackageUpdatedHandler AlgoPackageUpdated;
		public event AlgoPackageEventHandler AlgoPackageStateUpdated;
		public event AlgoPluginUpdatedHandler AlgoPluginUpdated;

		public IReadOnlyDictionary<string, AlgoPackageInfo> Packages
		{
			get
			{
				_dispatcherSyncContext.VerifySyncContext();
				return _packages;
			}
		}

		public IReadOnlyDictionary<AlgoPluginKey, AlgoPluginInfo> Plugins
		{
			get
			{
				_dispatcherSyncContext.VerifySyncContext();
                return _plugins;
            }
		}

		public AlgoPackageStorageAdapter(ZalraVo.Algo.Package.IPkgStorage pkgStorageInternal, DispatcherSyncContext dispatcherSyncContext)
		{
			_dispatcherSyncContext = dispatcherSyncContext;
			_pkgStorageInternal = pkgStorageInternal;

			_packageUpdateSubscription = _pkgStorageInternal.OnPkgUpdated.Subscribe(OnPackageUpdate);
			_packageStateUpdateSubscription = _pkgStorageInternal.OnPkgStateUpdated.Subscribe(OnPakageStateUpdated);
		}

		public void Dispose()
		{
			_packageUpdateSubscription.Dispose();
			_packageStateUpdateSubscription.Dispose();
		}

		private void OnPackageUpdate(ZalraVo.Algo.Domain.PackageUpdate update)
		{
			_dispatcherSyncContext.Invoke(() =>
			{
				try
				{
					// Read before the switch so MergePlugins can compare against the plugins of
					// the version being replaced; it stays null for an id not seen before.
					_packages.TryGetValue(update.Id, out var oldPackage);

					switch (update.Action)
					{
						case ZalraVo.Algo.Domain.Update.Types.Action.Added:
							var addedP = update.Package.ToTerminal();
							_packages[update.Id] = addedP;
							// The package event is raised before MergePlugins runs, so a handler
							// of AlgoPackageUpdated still sees the plugin set of the previous
							// version.
							AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Add, new List<AlgoPackageInfo> { addedP }));
							MergePlugins(oldPackage, addedP);
							break;
						case ZalraVo.Algo.Domain.Update.Types.Action.Updated:
							var updatedP = update.Package.ToTerminal();
							_packages[update.Id] = updatedP;
							AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Change, new List<AlgoPackageInfo> { updatedP }));
							MergePlugins(oldPackage, updatedP);
							break;
						case ZalraVo.Algo.Domain.Update.Types.Action.Removed:
							if (_packages.TryGetValue(update.Id, out var removedP))
							{
								_packages.Remove(update.Id);
								AlgoPackageUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPackageInfo>(UpdateAction.Remove, new List<AlgoPackageInfo> { removedP }));
								// The new version passed here carries only the id; if its Plugins
								// is null, MergePlugins falls back to an empty list, so every
								// plugin of the removed package is reported as removed. A Removed
								// update for an unknown id does nothing.
								MergePlugins(oldPackage, new AlgoPackageInfo() { PackageId = update.Id });
							}
							break;
					}
				}
				catch (Exception ex)
				{
					Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.AlgoAdapter, "Error updating package for local Algo package storage: {0}", ex);
				}
			});
		}

		/// <summary>
		/// Changes only the lock flag of an already known package, writing it into the stored
		/// object in place, then raises AlgoPackageStateUpdated with that object; state updates for
		/// unknown ids are dropped.
		/// </summary>
		private void OnPakageStateUpdated(PackageStateUpdate update)
		{
			_dispatcherSyncContext.Invoke(() =>
			{
				try
				{
					if (_packages.TryGetValue(update.Id, out var p))
					{
						p.IsLocked = update.IsLocked;
						AlgoPackageStateUpdated?.Invoke(p);
					}
				}
				catch (Exception ex)
				{
					Logger.LoggerClass.Instance.ErrorFormat(Logger.LogSource.AlgoAdapter, "Error updating package state for local Algo package storage: {0}", ex);
				}
			});
		}

		/// <summary>
		/// Each plugin in the new list is written into _plugins and counted as added if its key was
		/// absent, otherwise as changed, even when another package held that key. Each old plugin
		/// whose key is missing from the new list is then taken out of _plugins and counted as
		/// removed. Example: old {A, B} and new {B, C} give Add [C], Change [B], Remove [A]. Events
		/// are raised only for non-empty groups, in the order add, change, remove, after _plugins
		/// is fully updated.
		/// </summary>
		private void MergePlugins(AlgoPackageInfo oldPackage, AlgoPackageInfo newPackage)
		{
			List<AlgoPluginInfo> addedPlugins = null;
			List<AlgoPluginInfo> updatedPlugins = null;
			List<AlgoPluginInfo> removedPlugins = null;

			var newPackagePlugins = newPackage?.Plugins ?? new List<AlgoPluginInfo>();

			foreach (var plugin in newPackagePlugins)
			{
				if (!_plugins.ContainsKey(plugin.Key))
				{
					_plugins.Add(plugin.Key, plugin);
					if (addedPlugins == null)
						addedPlugins = new List<AlgoPluginInfo>(newPackagePlugins.Count);
					addedPlugins.Add(plugin);
				}
				else
				{
					_plugins[plugin.Key] = plugin;
					if (updatedPlugins == null)
						updatedPlugins = new List<AlgoPluginInfo>(newPackagePlugins.Count);
					updatedPlugins.Add(plugin);
				}
			}

			if (oldPackage?.Plugins != null)
			{
				var newPackagePluginsDict = newPackagePlugins.ToDictionary(p => p.Key);
				foreach (var plugin in oldPackage.Plugins)
				{
					if (!newPackagePluginsDict.ContainsKey(plugin.Key))
					{
						_plugins.Remove(plugin.Key);
						if (removedPlugins == null)
							removedPlugins = new List<AlgoPluginInfo>(_plugins.Count);
						removedPlugins.Add(plugin);
					}
				}
			}

			if (addedPlugins != null)
				AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Add, addedPlugins));
			if (updatedPlugins != null)
				AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Change, updatedPlugins));
			if (removedPlugins != null)
				AlgoPluginUpdated?.Invoke(new ItemsUpdatedEventArgs<AlgoPluginInfo>(UpdateAction.Remove, removedPlugins));
		}
	}
}
