// Tests share process-wide state (the CMiscDLL settings file, MONO_REGISTRY_PATH, the gateways' singletons): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
