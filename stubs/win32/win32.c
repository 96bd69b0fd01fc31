/*
 * Stand-in for the Windows API calls the configurators P/Invoke (kernel32 named pipes,
 * user32 SendMessage), which Mono on Linux lacks. Built as libwin32.so by win32.targets;
 * each program's App.config maps the entries below to it with Mono's <dllmap>/<dllentry>.
 *
 * Named pipe: "\\.\pipe\NAME" is the Unix socket $TMPDIR/NAME (/tmp/NAME without TMPDIR),
 * type SOCK_SEQPACKET, so one WriteFile is one message and one ReadFile takes one message,
 * as in a message-mode pipe. A handle is a small number (1..MAX_PIPES) naming a slot here.
 *   CreateNamedPipe      binds and listens (a socket file left by another server is replaced)
 *   ConnectNamedPipe     waits for a client; FALSE + ERROR_PIPE_CONNECTED if one is connected
 *   ReadFile / WriteFile move one message; ReadFile at the client's end: FALSE + ERROR_BROKEN_PIPE,
 *                        a message longer than the buffer: FALSE + ERROR_MORE_DATA (rest is lost);
 *                        WriteFile to a gone client: FALSE + ERROR_NO_DATA
 *   FlushFileBuffers     waits (at most the pipe's default time-out) until the client read all
 *   DisconnectNamedPipe  drops the client; the pipe listens on
 *   CloseHandle          closes the pipe and removes its socket file
 *   SetNamedPipeHandleState accepts any mode (the socket is always in message mode)
 *   GetLastError         the last failure of these calls on this thread (Windows codes)
 * SendMessage / SendMessageA / SendMessageW: there are no native windows under Mono.
 *   EM_GETLINECOUNT answers 1 (one line: 001's MsgBox then keeps its normal height);
 *   every other message (e.g. 010's TVM_SETITEM that hides a tree check box) does nothing and answers 0.
 */
#define _GNU_SOURCE
#include <errno.h>
#include <poll.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/ioctl.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/un.h>
#include <time.h>
#include <unistd.h>
#include <linux/sockios.h>

#define ERROR_INVALID_HANDLE 6
#define ERROR_INVALID_NAME 123
#define ERROR_BROKEN_PIPE 109
#define ERROR_PIPE_BUSY 231
#define ERROR_NO_DATA 232
#define ERROR_MORE_DATA 234
#define ERROR_PIPE_CONNECTED 535
#define ERROR_PIPE_LISTENING 536
#define EM_GETLINECOUNT 0xBA
#define MAX_PIPES 64

typedef struct { int used, lfd, cfd, timeout; ino_t ino; char path[108]; } pipe_t;

static pipe_t pipes[MAX_PIPES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static __thread int last_error;

static int fail(int code) { last_error = code; errno = code; return 0; }

static pipe_t *get(intptr_t h)
{
    if (h < 1 || h > MAX_PIPES || !pipes[h - 1].used) { fail(ERROR_INVALID_HANDLE); return NULL; }
    return &pipes[h - 1];
}

int GetLastError(void) { return last_error; }

intptr_t CreateNamedPipe(const char *name, int openMode, int pipeMode, int maxInstances,
                         int outSize, int inSize, int timeout, void *security)
{
    const char *tmp = getenv("TMPDIR");
    struct sockaddr_un a = { .sun_family = AF_UNIX };
    struct stat st;
    if (!name || strncasecmp(name, "\\\\.\\pipe\\", 9) || !name[9] || strchr(name + 9, '/'))
        return fail(ERROR_INVALID_NAME), -1;
    snprintf(a.sun_path, sizeof a.sun_path, "%s/%s", tmp && *tmp ? tmp : "/tmp", name + 9);
    int fd = socket(AF_UNIX, SOCK_SEQPACKET | SOCK_CLOEXEC, 0);
    if (fd < 0) return fail(ERROR_PIPE_BUSY), -1;
    unlink(a.sun_path);
    if (bind(fd, (struct sockaddr *)&a, sizeof a) || listen(fd, maxInstances > 0 ? maxInstances : 1)
        || stat(a.sun_path, &st)) {
        close(fd);
        return fail(ERROR_PIPE_BUSY), -1;
    }
    pthread_mutex_lock(&lock);
    for (int i = 0; i < MAX_PIPES; i++)
        if (!pipes[i].used) {
            pipes[i] = (pipe_t){ 1, fd, -1, timeout > 0 ? timeout : 50, st.st_ino };
            strcpy(pipes[i].path, a.sun_path);
            pthread_mutex_unlock(&lock);
            return i + 1;
        }
    pthread_mutex_unlock(&lock);
    close(fd);
    unlink(a.sun_path);
    return fail(ERROR_PIPE_BUSY), -1;
}

int ConnectNamedPipe(intptr_t h, void *overlapped)
{
    pipe_t *p = get(h);
    int fd;
    if (!p) return 0;
    if (p->cfd >= 0) return fail(ERROR_PIPE_CONNECTED);
    /* EINTR is no retry: Mono interrupts the call so that Thread.Abort and the exit can end the thread */
    if ((fd = accept4(p->lfd, NULL, NULL, SOCK_CLOEXEC)) < 0) return fail(ERROR_BROKEN_PIPE);
    p->cfd = fd;
    return 1;
}

int DisconnectNamedPipe(intptr_t h)
{
    pipe_t *p = get(h);
    if (!p) return 0;
    if (p->cfd >= 0) close(p->cfd);
    p->cfd = -1;
    return 1;
}

int ReadFile(intptr_t h, void *buf, int n, int *nRead, void *overlapped)
{
    pipe_t *p = get(h);
    struct iovec v = { buf, n > 0 ? (size_t)n : 0 };
    struct msghdr m = { .msg_iov = &v, .msg_iovlen = 1 };
    ssize_t r;
    if (nRead) *nRead = 0;
    if (!p) return 0;
    if (p->cfd < 0) return fail(ERROR_PIPE_LISTENING);
    if ((r = recvmsg(p->cfd, &m, 0)) <= 0) return fail(ERROR_BROKEN_PIPE);
    if (nRead) *nRead = (int)r;
    if (m.msg_flags & MSG_TRUNC) return fail(ERROR_MORE_DATA);
    return 1;
}

int WriteFile(intptr_t h, const void *buf, int n, int *nWritten, void *overlapped)
{
    pipe_t *p = get(h);
    ssize_t r;
    if (nWritten) *nWritten = 0;
    if (!p) return 0;
    if (p->cfd < 0) return fail(ERROR_PIPE_LISTENING);
    if ((r = send(p->cfd, buf, n > 0 ? (size_t)n : 0, MSG_NOSIGNAL)) < 0) return fail(ERROR_NO_DATA);
    if (nWritten) *nWritten = (int)r;
    return 1;
}

int FlushFileBuffers(intptr_t h)
{
    pipe_t *p = get(h);
    int queued = 0;
    if (!p) return 0;
    for (int ms = 0; p->cfd >= 0 && ms < p->timeout; ms++) {
        if (ioctl(p->cfd, SIOCOUTQ, &queued) || queued <= 0) break;
        usleep(1000);
    }
    return 1;
}

int CloseHandle(intptr_t h)
{
    pipe_t *p = get(h);
    struct stat st;
    if (!p) return 0;
    if (p->cfd >= 0) close(p->cfd);
    close(p->lfd);
    if (!stat(p->path, &st) && st.st_ino == p->ino) unlink(p->path);  /* not a newer server's */
    pthread_mutex_lock(&lock);
    p->used = 0;
    pthread_mutex_unlock(&lock);
    return 1;
}

int SetNamedPipeHandleState(intptr_t h, int mode, int maxCollection, int collectTimeout)
{
    return get(h) != NULL;
}

intptr_t SendMessage(void *hWnd, long msg, intptr_t wParam, intptr_t lParam)
{
    return (uint32_t)msg == EM_GETLINECOUNT ? 1 : 0;
}

intptr_t SendMessageA(void *hWnd, long msg, intptr_t wParam, intptr_t lParam)
{
    return SendMessage(hWnd, msg, wParam, lParam);
}

intptr_t SendMessageW(void *hWnd, long msg, intptr_t wParam, intptr_t lParam)
{
    return SendMessage(hWnd, msg, wParam, lParam);
}
