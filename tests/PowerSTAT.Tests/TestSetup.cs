using Xunit;

// The tests open forms and share the registry; under Mono forms from parallel threads crash the
// test host, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
