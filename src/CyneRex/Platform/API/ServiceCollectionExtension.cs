/*
 * Registers feature factories in a Microsoft dependency injection container, keyed by the pair of
 * a base interface and a feature interface. Features returns a builder wrapping the caller's
 * service collection, and each builder method adds one IFeatureFactory registration straight into
 * that collection. The chosen lifetime applies to the factory object. A feature is supplied either
 * as a provider type, with the factory given the resolving service provider, or as a delegate from
 * a BaseInterface instance to the feature.
 */
using System;

using Microsoft.Extensions.DependencyInjection;

namespace CyneRex.Platform.API
{
	public static class ServiceCollectionExtension
	{
		/// <summary>
		/// No registrations are made here; they happen only as builder methods are called.
		/// </summary>
		public static FeatureBuilder<BaseInterface> Features<BaseInterface>(this IServiceCollection services)
		{
			return new FeatureBuilder<BaseInterface>(services);
		}

		public class FeatureBuilder<BaseInterface>
		{
			private readonly IServiceCollection _services;

			public FeatureBuilder(IServiceCollection services)
			{
				this._services = services;
			}

			public FeatureBuilder<BaseInterface> AddTransient<FeatureInterface, FeatureProvider>()
				where FeatureInterface : IFeatureOf<BaseInterface>
				where FeatureProvider : FeatureInterface
			{
				// Transient gives a new factory on every resolution, each built with the provider
				// that is resolving it.
				this._services.AddTransient<IFeatureFactory<BaseInterface, FeatureInterface>>(
					sp => new FeatureFactory<BaseInterface, FeatureInterface, FeatureProvider>(sp)
				);

				// Returning the builder lets calls chain; registering the same FeatureInterface
				// again adds a second descriptor, and a single resolution gets the last one added.
				return this;
			}

			public FeatureBuilder<BaseInterface> AddScoped<FeatureInterface, FeatureProvider>()
				where FeatureInterface : IFeatureOf<BaseInterface>
				where FeatureProvider : FeatureInterface
			{
				// One factory per scope; sp is that scope's provider.
				this._services.AddScoped<IFeatureFactory<BaseInterface, FeatureInterface>>(
					sp => new ScopedFeatureFactory<BaseInterface, FeatureInterface, FeatureProvider>(sp)
				);

				return this;
			}

			public FeatureBuilder<BaseInterface> AddSingleton<FeatureInterface, FeatureProvider>()
				where FeatureInterface : IFeatureOf<BaseInterface>
				where FeatureProvider : FeatureInterface
			{
				// One factory for the container's lifetime, built from the root provider.
				this._services.AddSingleton<IFeatureFactory<BaseInterface, FeatureInterface>>(
					sp => new SingletonFeatureFactory<BaseInterface, FeatureInterface, FeatureProvider>(sp)
				);

				return this;
			}

			/// <summary>
			/// Register factory with single argument of resolved objects. 
			/// </summary>
			public FeatureBuilder<BaseInterface> AddTransient<FeatureInterface>(Func<BaseInterface, FeatureInterface> factory)
				where FeatureInterface : IFeatureOf<BaseInterface>
			{
				// The service provider is ignored here; every factory instance shares the captured
				// delegate.
				this._services.AddTransient<IFeatureFactory<BaseInterface, FeatureInterface>>(
					sp => new FeatureFactory<BaseInterface, FeatureInterface>(factory)
				);

				return this;
			}

			/// <summary>
			/// Register factory with single argument of resolved objects. 
			/// </summary>
			public FeatureBuilder<BaseInterface> AddScoped<FeatureInterface>(Func<BaseInterface, FeatureInterface> factory)
				where FeatureInterface : IFeatureOf<BaseInterface>
			{
				this._services.AddScoped<IFeatureFactory<BaseInterface, FeatureInterface>>(
					sp => new ScopedFeatureFactory<BaseInterface, FeatureInterface>(factory)
				);

				return this;
			}

			/// <summary>
			/// Register factory with single argument of resolved objects. 
			/// </summary>
			public FeatureBuilder<BaseInterface> AddSingleton<FeatureInterface>(Func<BaseInterface, FeatureInterface> factory)
				where FeatureInterface : IFeatureOf<BaseInterface>
			{
				this._services.AddSingleton<IFeatureFactory<BaseInterface, FeatureInterface>>(
					sp => new SingletonFeatureFactory<BaseInterface, FeatureInterface>(factory)
				);

				return this;
			}
		}
	}
}
