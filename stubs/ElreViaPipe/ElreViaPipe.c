/*
 * Stand-in for the PLC IDE's end (ElreVia) of a configurator's named pipe.
 * Usage: ElreViaPipe <PipeName> <command> [args]   e.g. ElreViaPipe IEC61850Pipe open /tmp/prj
 * Connects to the pipe \\.\pipe\<PipeName> (the Unix socket $TMPDIR/<PipeName> made by
 * stubs/win32), sends the command and its args joined by spaces as one message, as the IDE
 * does (status, gencode, open <dir>, importok, close), and prints each answer on a line until
 * the configurator drops the connection. Waits up to 10 s for the pipe and for each answer.
 * Exit code: 0 answered, 1 no answer, 2 no pipe.
 */
#include <errno.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/un.h>
#include <unistd.h>

#define TIMEOUT_MS 10000

int main(int argc, char **argv)
{
    struct sockaddr_un a = { .sun_family = AF_UNIX };
    const char *tmp = getenv("TMPDIR"), *name = argc > 1 ? argv[1] : "";
    char msg[1000] = "", buf[1001];
    int fd = -1, answers = 0;
    if (argc < 3) {
        fprintf(stderr, "usage: ElreViaPipe <PipeName> <command> [args]\n");
        return 2;
    }
    if (!strncasecmp(name, "\\\\.\\pipe\\", 9)) name += 9;
    snprintf(a.sun_path, sizeof a.sun_path, "%s/%s", tmp && *tmp ? tmp : "/tmp", name);
    for (int i = 2; i < argc; i++)
        snprintf(msg + strlen(msg), sizeof msg - strlen(msg), "%s%s", i > 2 ? " " : "", argv[i]);
    for (int ms = 0; ; ms += 50) {  /* like WaitNamedPipe: the server may be between clients */
        fd = socket(AF_UNIX, SOCK_SEQPACKET, 0);
        if (fd >= 0 && !connect(fd, (struct sockaddr *)&a, sizeof a)) break;
        if (fd >= 0) close(fd);
        if (ms >= TIMEOUT_MS) {
            fprintf(stderr, "ElreViaPipe: no pipe %s (%s)\n", a.sun_path, strerror(errno));
            return 2;
        }
        usleep(50000);
    }
    if (send(fd, msg, strlen(msg), MSG_NOSIGNAL) < 0) {
        perror("ElreViaPipe: send");
        return 1;
    }
    for (;;) {
        struct pollfd p = { fd, POLLIN, 0 };
        int r = poll(&p, 1, TIMEOUT_MS);
        if (r < 0 && errno == EINTR) continue;
        if (r <= 0) break;
        ssize_t n = recv(fd, buf, sizeof buf - 1, 0);
        if (n <= 0) break;
        buf[n] = 0;
        printf("%s\n", buf);
        fflush(stdout);
        answers++;
    }
    close(fd);
    return answers ? 0 : 1;
}
