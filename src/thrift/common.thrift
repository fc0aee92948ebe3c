enum TSStatusCode {
  SUCCESS_STATUS = 200,
  EXECUTE_STATEMENT_ERROR = 301,
  ILLEGAL_PARAMETER = 303,
  NOT_EXIST = 508,
  ALREADY_EXIST = 509,
  NOT_LOGIN = 601
}

struct TSStatus {
  1: required i32 code
  2: optional string message
}

// Named by common.Extensions.cs; used by no call.
enum ThrottleType {}
struct TTimedQuota {}
struct TConfigNodeLocation {}
struct TDataNodeLocation {}
struct TFile {}
struct TTestConnectionResult {}
