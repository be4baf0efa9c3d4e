// A stand-in for Unity's test tools: six scripts say "using UnityTest;" and use none of its types,
// so the namespace is empty. Not the real package.
namespace UnityTest {
}
