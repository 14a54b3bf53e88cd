/*
 * Stand-in for the Steam client's SDK code (steam_api64 and the SDK's inline members), which
 * these machines lack: the CSteamID conversion and the destructors of the callback and
 * call-result members that the module's Delete… helpers run. Nothing is registered with this
 * stand-in, so unregistering only clears the member's own state.
 */
#include <stdint.h>

/* A callback member: vtable pointer, flags byte, callback id. */
struct callback_base {
	void *vtable;
	uint8_t flags;
	int32_t callback;
};

/* A call result: a callback member, then the call handle, object and member function. */
struct call_result {
	struct callback_base base;
	uint64_t call;
	void *object;
	void *function;
};

enum { CALLBACK_REGISTERED = 0x01 };

uint64_t SteamIDToUInt64(const uint64_t *steam_id)
{
	return *steam_id;
}

/* A callback member's destructor unregisters it. */
#define CALLBACK_DESTRUCTOR(name) \
	void name(struct callback_base *cb) { cb->flags &= ~CALLBACK_REGISTERED; }

CALLBACK_DESTRUCTOR(DestroyClientLobbyGameCreatedCallback)
CALLBACK_DESTRUCTOR(DestroyClientAvatarImageLoadedCallback)
CALLBACK_DESTRUCTOR(DestroyClientP2PSessionConnectFailCallback)
CALLBACK_DESTRUCTOR(DestroyClientIPCFailureCallback)
CALLBACK_DESTRUCTOR(DestroyClientSteamShutdownCallback)
CALLBACK_DESTRUCTOR(DestroyClientGameOverlayActivatedCallback)
CALLBACK_DESTRUCTOR(DestroyServerConnectedCallback)
CALLBACK_DESTRUCTOR(DestroyServerConnectFailureCallback)
CALLBACK_DESTRUCTOR(DestroyServerDisconnectedCallback)
CALLBACK_DESTRUCTOR(DestroyServerPolicyResponseCallback)
CALLBACK_DESTRUCTOR(DestroyServerClientApproveCallback)
CALLBACK_DESTRUCTOR(DestroyServerClientDenyCallback)
CALLBACK_DESTRUCTOR(DestroyServerClientKickCallback)
CALLBACK_DESTRUCTOR(DestroyServerP2PSessionRequestCallback)
CALLBACK_DESTRUCTOR(DestroyServerP2PSessionConnectFailCallback)
CALLBACK_DESTRUCTOR(DestroyLobbyDataUpdatedCallback)
CALLBACK_DESTRUCTOR(DestroyLobbyGameServerCreatedCallback)
CALLBACK_DESTRUCTOR(DestroyLobbyPersonaStateChangeCallback)
CALLBACK_DESTRUCTOR(DestroyLobbyDataUpdateCallback)
CALLBACK_DESTRUCTOR(DestroyLobbyChatUpdateCallback)
CALLBACK_DESTRUCTOR(DestroyLobbyChatMsgCallback)

/* A call result's destructor cancels the call it waits for. */
#define CALL_RESULT_DESTRUCTOR(name) \
	void name(struct call_result *result) { result->call = 0; }

CALL_RESULT_DESTRUCTOR(DestroyEsValue)
CALL_RESULT_DESTRUCTOR(DestroyErValue)
CALL_RESULT_DESTRUCTOR(DestroyEqValue)
