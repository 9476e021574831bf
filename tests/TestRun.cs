// The tests run one at a time: Mono, loading Companion.exe from several test threads at once, now and then
// gives "Method has zero rva" (BadImageFormatException) or misses its embedded resources.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
